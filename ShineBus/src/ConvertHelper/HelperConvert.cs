/*
 * Static helpers that convert between text, numbers, bytes, hex strings, bit arrays and DataTable
 * rows. Hex text is turned into bytes by splitting on a separator, sending each piece through
 * TwoHexCharsToByte, and writing the bytes back with BytesToHexStringSplitByChar. Reflection moves
 * values between DataTable columns and public properties that have the same name, in both
 * directions. The ByteTo... readers take a start offset and, by default, reverse the slice before
 * passing it to BitConverter, so they read the byte order opposite to the machine's. No state is
 * shared, so every method can be called on its own in any order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace ShineBus.ConvertHelper
{
    /// <summary>
    /// 数据转换类
    /// </summary>
    public class HelperConvert
    {
        /// <summary>
        /// String转换为int
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int StrToInt(string str)
        {
            // int.Parse uses the current culture and throws on null, empty or non-numeric text,
            // and on values outside the int range.
            return int.Parse(str);
        }

        /// <summary>
        /// String转换为双精度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static double StrTodouble(string str)
        {
            return double.Parse(str);
        }
        /// <summary>
        /// String转换为双精度
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static double StrToInt123(string str)
        {
            // Parses to a double exactly as StrTodouble does, and throws on null, empty or
            // malformed text in the same way.
            return double.Parse(str);
        }
        /// <summary>
        /// 单个字符转ASCII码
        /// </summary>
        /// <param name="character">字符</param>
        /// <returns>ASCII码</returns>
        public static int Asc(string character)
        {
            // Only a string of exactly one character is accepted; a null argument fails on Length
            // with a NullReferenceException before this check.
            if (character.Length == 1)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                // ASCIIEncoding replaces any character above 0x7F with '?', so "A" gives 65 but a
                // non-ASCII character gives 63.
                int intAsciiCode = asciiEncoding.GetBytes(character)[0];
                return (intAsciiCode);
            }
            else
            {
                throw new System.Exception("Character is not valid.");
            }
        }
        /// <summary>
        /// string转int类型
        /// </summary>
        public static int StrToIntX(string str)
        {
            double ret = 0;
            int tint = 0;
            if (str != null && str != "")
            {
                ret = Convert.ToDouble(str);
                // Convert.ToInt32(double) rounds half to even, so "2.5" gives 2, "3.5" gives 4 and
                // "2.6" gives 3; results outside the int range throw OverflowException.
                tint = Convert.ToInt32(ret);
                return tint;
            }
            else
                return 0;
        }
        /// <summary>
        /// 字符串转换为双精度
        /// </summary>
        public static double StrToDouble(string str)
        {
            double s = 0;
            if (str != null && str != "")
            {
                s = Convert.ToDouble(str);
                return s;
            }
            else
                return 0;
        }
        /// <summary>
        /// ASCII码转字符串
        /// </summary>
        /// <param name="asciiCode">ASCII码</param>
        /// <returns>单个字符</returns>
        public static string Chr(int asciiCode)
        {
            // The whole byte range is accepted, but ASCIIEncoding decodes bytes above 127 as '?',
            // so Chr(65) returns "A" while Chr(200) returns "?".
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                string strCharacter = asciiEncoding.GetString(byteArray);
                return (strCharacter);
            }
            else
            {
                throw new Exception("ASCII Code is not valid.");
            }
        }

        /// <summary>
        /// Builds one T per row. For each column it sets the public property whose name matches the
        /// column name exactly (case-sensitive). Columns with no matching property are ignored, and
        /// properties with no matching column keep their constructor values.
        /// </summary>
        public static List<T> DataTableToList<T>(DataTable dataTable)
        {
            try
            {
                List<T> list = new List<T>();
                Type t = typeof(T);
                PropertyInfo[] propertys = t.GetProperties();
                foreach (DataRow dr in dataTable.Rows)
                {
                    // Activator.CreateInstance<T> needs a public parameterless constructor;
                    // without one it throws, and the catch below then returns null for the whole
                    // call.
                    T t1 = Activator.CreateInstance<T>();
                    foreach (DataColumn dc in dataTable.Columns)
                    {
                        foreach (PropertyInfo p in propertys)
                        {
                            if (p.Name.Equals(dc.ColumnName))
                            {
                                // A database null is written as null to the property, whatever its
                                // type.
                                if (dr[dc.ColumnName] == DBNull.Value)//为null值
                                {
                                    p.SetValue(t1, null, null);
                                }
                                else
                                {
                                    // Every non-null cell goes through its text form and is parsed
                                    // again according to the property type, so the result depends
                                    // on the cell's ToString output and on the current culture.
                                    string value = dr[dc.ColumnName].ToString();

                                    if (null != value)
                                    {
                                        // The switch compares the simple type name, and a nullable
                                        // property such as int? has the name "Nullable`1". Such
                                        // properties fall to the default case and are only ever
                                        // set when the cell is DBNull.
                                        string typeName = p.PropertyType.Name;

                                        switch (typeName)
                                        {
                                            case "Boolean":
                                                // Only "", "0" and "1" are recognised. A DataTable
                                                // bool column prints as "True" or "False", which
                                                // matches no branch, so the property keeps its
                                                // default value.
                                                if (string.IsNullOrEmpty(value) || value == "0")
                                                {
                                                    p.SetValue(t1, false);
                                                }
                                                else if (value == "1")
                                                {
                                                    p.SetValue(t1, true);
                                                }
                                                break;
                                            case "Int64":
                                                // A value that does not parse becomes 0 instead of
                                                // throwing; the Int32 and Int16 branches below
                                                // follow the same rule.
                                                if (long.TryParse(value, out long ln))
                                                {
                                                    p.SetValue(t1, ln);
                                                }
                                                else
                                                {
                                                    p.SetValue(t1, 0L);
                                                }
                                                break;
                                            case "Int32":
                                                if (int.TryParse(value, out int l))
                                                {
                                                    p.SetValue(t1, l);
                                                }
                                                else
                                                {
                                                    p.SetValue(t1, 0);
                                                }
                                                break;
                                            case "Int16":
                                                if (short.TryParse(value, out short s))
                                                {
                                                    p.SetValue(t1, s);
                                                }
                                                else
                                                {
                                                    p.SetValue(t1, (short)0);
                                                }
                                                break;
                                            case "DateTime":
                                                if (DateTime.TryParse(value, out DateTime dt))
                                                {
                                                    p.SetValue(t1, dt);
                                                }
                                                else
                                                {
                                                    // Text that is not a valid date becomes
                                                    // DateTime.MinValue instead of raising an error.
                                                    p.SetValue(t1, DateTime.MinValue);
                                                }
                                                break;
                                            case "Single":
                                                if (float.TryParse(value, out float f))
                                                {
                                                    p.SetValue(t1, f);
                                                }
                                                else
                                                {
                                                    p.SetValue(t1, 0f);
                                                }
                                                break;
                                            case "Double":
                                                if (double.TryParse(value, out double d))
                                                {
                                                    p.SetValue(t1, d);
                                                }
                                                else
                                                {
                                                    p.SetValue(t1, 0.0d);
                                                }
                                                break;
                                            case "String":
                                                // The text form of the cell is stored unchanged,
                                                // whatever the column's own type is.
                                                p.SetValue(t1, value);
                                                break;
                                            default:
                                                // Any other property type, such as Decimal, Byte or
                                                // Guid, is left at its default value.
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The output keeps the order of dataTable.Rows, one item per row, including
                    // rows where no column matched.
                    list.Add(t1);
                }
                return list;
            }
            catch (Exception)
            {
                // Any failure, such as a null table, a missing constructor or a SetValue type
                // mismatch, discards the items built so far and returns null, so callers must
                // check for null.
                return null;
            }
        }


        /// <summary>
        /// 把集合转换成DataTable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(IEnumerable<T> list)
        {
            PropertyInfo[] propertys = typeof(T).GetProperties();//得到model的准备对应数据库的字段属性    
            DataTable table = new DataTable();
            // Creates one column per public property, named after the property and in the same
            // order. Nullable<T> is unwrapped to T because DataColumn does not accept nullable
            // types, so an int? property becomes an Int32 column.
            table.Columns.AddRange(propertys.Select(Columns => new DataColumn(Columns.Name, Nullable.GetUnderlyingType(Columns.PropertyType) ?? Columns.PropertyType)).ToArray());

            if (list.Count() > 0)
            {
                // The sequence is enumerated again by Count() and ElementAt on every pass, so it
                // must return the same items in the same order each time it is enumerated.
                for (int i = 0; i < list.Count(); i++)
                {
                    ArrayList arrayList = new ArrayList();
                    foreach (PropertyInfo property in propertys)
                    {
                        // The values are collected in the same property order used to create the
                        // columns, so value k lands in column k.
                        object obj = property.GetValue(list.ElementAt(i), null);
                        arrayList.Add(obj);
                    }
                    object[] array = arrayList.ToArray();
                    // The table has no primary key, so LoadDataRow always adds a new row; passing
                    // true calls AcceptChanges, which leaves the row in the Unchanged state.
                    table.LoadDataRow(array, true);
                }
            }

            return table;
        }
        /// <summary>
        /// 字节转16进制字符串
        /// </summary>
        /// <param name="ByteData">字节数组</param>
        /// <param name="SplitChar">分隔符</param>
        /// <returns></returns>
        public static string BytesToHexStringSplitByChar(byte[] ByteData, char SplitChar = ' ')
        {
            // Each byte is written as two uppercase hex digits followed by the separator,
            // including after the last byte: {0x01, 0xAB} gives "01 AB ". Null or empty input
            // gives "".
            string strRet = "";
            try
            {
                if (ByteData != null && ByteData.Length > 0)
                {
                    for (int i = 0; i < ByteData.Length; i++)
                    {
                        strRet += ByteData[i].ToString("X2") + SplitChar.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return strRet;
        }
        /// <summary>
        /// 字节转16进制字符串, each byte followed by the separator text ("" gives the bytes run
        /// together).
        /// </summary>
        public static string BytesToHexStringSplitByChar(byte[] ByteData, string SplitChar)
        {
            string strRet = "";
            if (ByteData != null)
            {
                for (int i = 0; i < ByteData.Length; i++)
                {
                    // The separator is appended after every byte, including the last, so {0x01,
                    // 0xAB} with "-" gives "01-AB-". Null input gives "".
                    strRet += ByteData[i].ToString("X2") + SplitChar;
                }
            }
            return strRet;
        }
        /// <summary>
        /// 16进制字符串转RTU16进制String
        /// </summary>
        /// <param name="HexStringSplitByChar">字符串</param>
        /// <param name="SplitChar">分隔符</param>
        /// <returns></returns>
        public static string HexStringSplitByCharToRTUString(string HexStringSplitByChar, char SplitChar = ' ')
        {
            // Normalises hex text by splitting it, parsing each piece and writing it back out: "0a
            // ff" gives "0A FF ", in uppercase and with a trailing space.
            string strRet = "";
            try
            {
                if (string.IsNullOrEmpty(HexStringSplitByChar))
                {
                    return "";
                }
                // Every piece must be exactly two hex digits. A trailing or doubled separator, as
                // in "0A FF ", produces an empty piece; TwoHexCharsToByte rejects it, and the
                // whole call returns "".
                string[] strHex = HexStringSplitByChar.Split(SplitChar);
                byte[] bHex = new byte[strHex.Length];

                if (strHex == null && strHex.Length < 1)
                {
                    return "";
                }

                for (int i = 0; i < strHex.Length; i++)
                {
                    bHex[i] = TwoHexCharsToByte(strHex[i]);
                }

                // The single-argument call binds to the char overload with its default of ' ', so
                // the output is always separated by spaces, whatever SplitChar the input used.
                strRet = BytesToHexStringSplitByChar(bHex);
            }
            catch (Exception ex)
            {

            }

            // If any piece fails to parse, strRet is still "" at this point, so a bad input
            // returns "" instead of a partial string.
            return strRet;
        }
        /// <summary>
        /// 将两个字节数组合并一个数组
        /// </summary>
        /// <param name="FirstBytes">第一组字节数组</param>
        /// <param name="SecondBytes">第二组字节数组</param>
        /// <returns></returns>
        public static byte[] JoinTwoByteArrays(byte[] FirstBytes, byte[] SecondBytes)
        {
            // When only one argument is null, the other array is returned as the same reference,
            // not as a copy. When both are null, the result is null.
            if (FirstBytes == null && SecondBytes == null)
            {
                return null;
            }
            else if (FirstBytes == null)
            {
                return SecondBytes;
            }
            else if (SecondBytes == null)
            {
                return FirstBytes;
            }
            else
            {
                // Both inputs are non-null here, so the new array holds all of FirstBytes followed
                // by all of SecondBytes: {1,2} and {3} give {1,2,3}.
                byte[] ResultBytes = new byte[FirstBytes.Length + SecondBytes.Length];
                Array.Copy(FirstBytes, ResultBytes, FirstBytes.Length);
                Array.Copy(SecondBytes, 0, ResultBytes, FirstBytes.Length, SecondBytes.Length);
                return ResultBytes;
            }
        }
        /// <summary>
        /// 两个char的16进制转成字节
        /// </summary>
        /// <param name="TwoHexChars">必须是2个字符</param>
        /// <returns>agreement 首字符 &0xf0 或者 secondChar &0x0f</returns>
        public static byte TwoHexCharsToByte(string TwoHexChars)
        {
            int iRet = 0;
            try
            {
                // Text that isn't two hex digits throws to the caller, which then converts
                // nothing, rather than getting a partial byte.
                if (string.IsNullOrEmpty(TwoHexChars) || TwoHexChars.Length != 2)
                {
                    throw new Exception("执行转换的16进制字符串必须是2个字符");
                }
                // Uppercasing lets lowercase digits such as "ff" match the 'A'–'F' cases below.
                TwoHexChars = TwoHexChars.ToUpper();
                // The first character supplies the high four bits and the second the low four
                // bits: "3C" gives 3*16 + 12 = 60.
                for (int i = 0; i < TwoHexChars.Length; i++)
                {
                    char c = TwoHexChars[i];
                    switch (c)
                    {
                        case '0':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x00) * 16;
                            else
                                iRet += Convert.ToInt32(0x00);
                            break;
                        case '1':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x01) * 16;
                            else
                                iRet += Convert.ToInt32(0x01);
                            break;
                        case '2':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x02) * 16;
                            else
                                iRet += Convert.ToInt32(0x02);
                            break;
                        case '3':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x03) * 16;
                            else
                                iRet += Convert.ToInt32(0x03);
                            break;
                        case '4':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x04) * 16;
                            else
                                iRet += Convert.ToInt32(0x04);
                            break;
                        case '5':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x05) * 16;
                            else
                                iRet += Convert.ToInt32(0x05);
                            break;
                        case '6':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x06) * 16;
                            else
                                iRet += Convert.ToInt32(0x06);
                            break;
                        case '7':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x07) * 16;
                            else
                                iRet += Convert.ToInt32(0x07);
                            break;
                        case '8':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x08) * 16;
                            else
                                iRet += Convert.ToInt32(0x08);
                            break;
                        case '9':
                            if (i == 0)
                                iRet += Convert.ToInt32(0x09) * 16;
                            else
                                iRet += Convert.ToInt32(0x09);
                            break;
                        // The letter cases add a value that is already shifted into the high four
                        // bits (0xA0) instead of multiplying by 16; the result is the same.
                        case 'A':
                            if (i == 0)
                                iRet += Convert.ToInt32(0xA0);
                            else
                                iRet += Convert.ToInt32(0x0A);
                            break;
                        case 'B':
                            if (i == 0)
                                iRet += Convert.ToInt32(0xB0);
                            else
                                iRet += Convert.ToInt32(0x0B);
                            break;
                        case 'C':
                            if (i == 0)
                                iRet += Convert.ToInt32(0xC0);
                            else
                                iRet += Convert.ToInt32(0x0C);
                            break;
                        case 'D':
                            if (i == 0)
                                iRet += Convert.ToInt32(0xD0);
                            else
                                iRet += Convert.ToInt32(0x0D);
                            break;
                        case 'E':
                            if (i == 0)
                                iRet += Convert.ToInt32(0xE0);
                            else
                                iRet += Convert.ToInt32(0x0E);
                            break;
                        case 'F':
                            if (i == 0)
                                iRet += Convert.ToInt32(0xF0);
                            else
                                iRet += Convert.ToInt32(0x0F);
                            break;
                        default:
                            // Any character outside 0–9 and A–F stops the conversion.
                            throw new Exception("执行转换的16进制字符为非法字符");
                    }
                }
            }
            catch (Exception)
            {
                // The exception is thrown again unchanged, so the caller sees the original error
                // text.
                throw;
            }
            // The highest possible sum is "FF" = 15*16 + 15 = 255, so Convert.ToByte never
            // overflows here.
            return Convert.ToByte(iRet);
        }

        /// <summary>
        /// 字节转16进制字符
        /// </summary>
        /// <param name="ByteData"></param>
        /// <returns></returns>
        public static string ByteToTwoHexChars(byte ByteData)
        {
            // Always two uppercase digits: 10 gives "0A".
            return ByteData.ToString("X2");
        }

        /// <summary>
        /// 一字节转8个元素的bool数组，一个字节分成8组bool
        /// </summary>
        /// <param name="ByteValue"></param>
        /// <returns></returns>
        public static bool[] ByteToBitArray(byte ByteValue)
        {
            try
            {
                // Element i holds bit i, so index 0 is the least significant bit: 0x05 gives
                // {true, false, true, false, false, false, false, false}.
                bool[] BitArray = new bool[8];
                byte TempByte = 0x00;
                for (int i = 0; i < BitArray.Length; i++)
                {
                    // ByteValue >> i is an int no larger than 255, so Convert.ToByte cannot
                    // overflow; only the lowest bit is tested next.
                    TempByte = Convert.ToByte(ByteValue >> i);
                    if ((TempByte & 0x01) == 0x01)
                    {
                        BitArray[i] = true;
                    }
                    else
                    {
                        BitArray[i] = false;
                    }
                }
                return BitArray;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// bool类型数组转换位字节类型数组, bool数组的个数必须是8的整数，
        /// </summary>
        /// <param name="BitValue"></param>
        /// <returns></returns>
        public static byte[] BitArrayToByte(bool[] BitValue)
        {
            try
            {
                // The length must be a multiple of 8. Otherwise the exception is caught and the
                // method returns null, and a null argument also ends in null. An empty array gives
                // an empty byte array.
                if (BitValue.Length % 8 != 0)
                {
                    throw new Exception("bool[]数组的长度不是8的整数，即不是以整字节的形式，请修改参数数组的长度");
                }
                byte[] ByteArray = new byte[BitValue.Length / 8];
                byte TempByte = 0x00;
                for (int i = 0; i < ByteArray.Length; i++)
                {
                    TempByte = 0x00;
                    // Elements k to k+7 make up byte i, with the first element as bit 0, which
                    // reverses ByteToBitArray: {true, false, true, false, false, false, false,
                    // false} gives 0x05.
                    int k = i * 8;
                    for (int j = k; j < k + 8; j++)
                    {
                        if (BitValue[j])
                        {
                            // Sets bit j-k of the current byte; TempByte is reset to 0 for each
                            // group so bits never carry into the next byte.
                            TempByte |= Convert.ToByte(0x01 << (j - k));
                        }
                    }
                    ByteArray[i] = TempByte;
                }
                return ByteArray;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// 整数转字节数组，整型是32位的
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static byte[] ToBytes(Int32 Value)
        {
            // BitConverter uses the machine's byte order, so on a little-endian machine 1 gives
            // {0x01, 0x00, 0x00, 0x00}. The float, double and long overloads below follow the same
            // rule.
            byte[] bytes = BitConverter.GetBytes(Value);

            return bytes;
        }

        /// <summary>
        /// 浮点转字节数组，浮点是32位的
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static byte[] ToBytes(Single Value)
        {
            byte[] bytes = BitConverter.GetBytes(Value);
            return bytes;
        }

        ///<summary>
        ///双浮点转字节数组，双浮点是64位的
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static byte[] ToBytes(Double Value)
        {
            byte[] bytes = BitConverter.GetBytes(Value);
            return bytes;
        }

        ///<summary>
        ///长整型转字节数组，长整型是64位的
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static byte[] ToBytes(long Value)
        {
            byte[] bytes = BitConverter.GetBytes(Value);
            return bytes;
        }

        /// <summary>
        /// 16进制转Hex String, 字符串刚好的有4位的每8bit的前四位和后四位转16进制的字符串
        /// </summary>
        /// <param name="IntValue"></param>
        /// <returns></returns>
        public static string IntToFourHexString(int IntValue)
        {
            // "X4" pads to at least four uppercase digits but never truncates: 26 gives "001A",
            // 0x12345 gives "12345" and -1 gives "FFFFFFFF".
            return IntValue.ToString("X4");
        }

        /// <summary>
        /// Hex字符串转整数
        /// </summary>
        /// <param name="HexString"></param>
        /// <returns></returns>
        public static int FourHexStringToInt(string HexString)
        {
            if (string.IsNullOrEmpty(HexString))
            {
                return 0;
            }
            // Text longer than four characters gives 0, so the largest result is "FFFF" = 65535
            // and the result is never negative.
            if (HexString.Length > 4)
            {
                return 0;
            }
            try
            {
                // HexStringToLong handles invalid characters itself and returns the value of the
                // digits to their right, so "G1" gives 1 here, not 0.
                return Convert.ToInt32(HexStringToLong(HexString));
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// 字符串转换为一个Int64, 字符串可能是个长字符串
        /// </summary>
        /// <param name="HexString"></param>
        /// <returns></returns>
        public static long HexStringToLong(string HexString)
        {
            if (string.IsNullOrEmpty(HexString))
            {
                return 0;
            }
            long iRet = 0;
            HexString = HexString.ToUpper();
            int j = 0;
            try
            {
                // Reads from the rightmost character, with j as the position: "1F" gives 15*1 +
                // 1*16 = 31. Powers of 16 are exact in a double, so Math.Pow adds no rounding
                // error.
                for (int i = HexString.Length - 1; i >= 0; i--)
                {
                    char c = HexString[i];
                    switch (c)
                    {
                        case '0':
                            break;
                        case '1':
                            iRet += Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case '2':
                            iRet += 2 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case '3':
                            iRet += 3 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case '4':
                            iRet += 4 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case '5':
                            iRet += 5 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case '6':
                            iRet += 6 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case '7':
                            iRet += 7 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case '8':
                            iRet += 8 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case '9':
                            iRet += 9 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case 'A':
                            iRet += 10 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case 'B':
                            iRet += 11 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case 'C':
                            iRet += 12 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case 'D':
                            iRet += 13 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case 'E':
                            iRet += 14 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        case 'F':
                            iRet += 15 * Convert.ToInt64(Math.Pow(16, j));
                            break;
                        default:
                            // The exception is caught below, so the method returns the sum of the
                            // digits to the right of the bad character. A 17th digit also stops
                            // the loop, because 16^16 does not fit in a long.
                            throw new Exception("执行转换的16进制字符为非法字符");
                    }
                    j++;
                }
            }
            catch (Exception ex)
            {

            }
            return iRet;
        }

        /// <summary>
        /// 将有符号整数转16进制的字符串，一位字符串结尾是以FF为结尾的，表示是一个负数
        /// </summary>
        /// <param name="iNumber"></param>
        /// <returns></returns>
        private string NegativeToHexString(int iNumber)
        {
            // Only negative numbers are converted; zero and positive numbers give "". The
            // magnitude's bits, padded to 8, are inverted and 1 is added, which gives the 8-bit
            // two's complement: -1 gives "FF" and -128 gives "80".
            string hexStr = string.Empty;
            if (iNumber < 0)
            {
                iNumber = -iNumber;
                string BinaryStr = string.Empty;
                // PadLeft only widens short values, so a magnitude above 255 keeps all its bits:
                // -256 inverts "100000000" into 255, adds 1 and gives "100".
                char[] Binarychar = Convert.ToString(iNumber, 2).PadLeft(8, '0').ToArray();
                foreach (char chr in Binarychar)
                {
                    if (Convert.ToInt32(chr) == 48)
                    {
                        BinaryStr += "1";
                    }
                    else
                    {
                        BinaryStr += "0";
                    }
                }
                int iBinaryStr = Convert.ToInt32(BinaryStr, 2) + 1;
                hexStr = Convert.ToString(iBinaryStr, 16).ToUpper();
            }
            return hexStr;
        }

        /// <summary>
        /// 将一个FF结尾的字符串转换为一个负数
        /// </summary>
        /// <param name="strNumber"></param>
        /// <returns></returns>
        private int HexStringToNegative(string strNumber)
        {
            int result = 0;
            // Convert.ToInt32 with base 16 throws on text that is not hex. Values of 127 or less
            // fall through and return 0, not their positive value.
            int iStrText = Convert.ToInt32(strNumber, 16);
            if (iStrText > 127)
            {
                // Reverses two's complement by subtracting 1, inverting the 8 bits and negating:
                // "FF" = 255 gives 254, which is "11111110", inverted to "00000001", so the result
                // is -1; "80" gives -128.
                int itemp = iStrText - 1;
                string strString = string.Empty;
                char[] charIntegers = Convert.ToString(itemp, 2).PadLeft(8, '0').ToArray();
                foreach (char chr in charIntegers)
                {
                    if (Convert.ToInt32(chr) == 48)
                    {
                        strString += "1";
                    }
                    else
                    {
                        strString += "0";
                    }
                }
                result = -Convert.ToInt32(strString, 2);
            }

            return result;
        }

        /// <summary>
        /// byte[]转浮点类型
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="startindex"></param>
        /// <param name="translated"></param>
        /// <remarks>单精度浮点型数最大允许8个有效数字,超出的后面数为末尾补零</remarks>
        /// <returns></returns>
        public static float ByteToFloat(byte[] bytes, int startindex, bool translated = true)
        {
            float result = 0;
            if (translated)
            {
                // 把一个数组 bytes 从 startindex 出往后 4个 倒序排序
                byte[] temp = new byte[4];
                // The four bytes from startindex must exist, otherwise Array.Copy throws. After
                // reversal, {0x3F, 0x80, 0x00, 0x00} reads as 1.0f on a little-endian machine.
                Array.Copy(bytes, startindex, temp, 0, 4);
                Array.Reverse(temp);

                result = BitConverter.ToSingle(temp, 0);
            }
            else
            {
                // With translated false, the bytes are read in the machine's byte order directly
                // from the source array.
                result = BitConverter.ToSingle(bytes, startindex);
            }
            return result;
        }

        /// <summary>
        /// byte[]转int类型
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startindex"></param>
        /// <param name="translated"></param>
        /// <returns></returns>
        public static int ByteToInt32(byte[] buf, int startindex, bool translated = true)
        {
            int result = 0;
            if (translated)
            {
                // 把一个数组 buf 从 startindex 出往后 4个 倒序排序
                byte[] temp = new byte[4];
                // With translated true, {0x00, 0x00, 0x01, 0x00} is reversed and reads as 256 on a
                // little-endian machine; fewer than four bytes after startindex make Array.Copy
                // throw.
                Array.Copy(buf, startindex, temp, 0, 4);
                Array.Reverse(temp);
                result = BitConverter.ToInt32(temp, 0);
            }
            else
            {
                result = BitConverter.ToInt32(buf, startindex);
            }
            return result;
        }

        /// <summary>
        /// byte[]转int类型
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="startindex"></param>
        /// <param name="translated"></param>
        /// <returns></returns>
        public static int ByteToInt16(byte[] buf, int startindex, bool translated = true)
        {
            int result = 0;
            if (translated)
            {
                byte[] temp = new byte[2];
                Array.Copy(buf, startindex, temp, 0, 2);
                Array.Reverse(temp);
                // Reads a 16-bit value and widens it to int with its sign kept: {0xFF, 0xFE} gives
                // -2, not 65534.
                result = BitConverter.ToInt16(temp, 0);
            }
            else
            {
                result = BitConverter.ToInt16(buf, startindex);
            }
            return result;
        }
    }
}
