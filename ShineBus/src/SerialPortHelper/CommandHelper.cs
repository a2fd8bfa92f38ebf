/*
 * Static helpers turn raw register words, held as ints, into display strings: scaled numbers,
 * per-byte values joined by dashes, nibbles, single bits and two-character text per word. They
 * keep no state, so they can be called in any order.
 */
using System;
using System.Text;
using ShineBus.ConvertHelper;


namespace ShineBus.SerialPortHelper
{
   public static  class CommandHelper
    {
        /// <summary>
        /// 1个16位整型
        /// </summary>
        /// <param name="ratio">倍比</param>
        /// <param name="data"></param>
        /// <param name="multipliction">乘</param>
        /// <returns></returns>
        public static string IntTo16Int(double ratio, int data, bool multipliction = false)
        {
            string str;
            // With multipliction false the value is divided by ratio, otherwise multiplied; data
            // 2305 with ratio 10 gives "230.5" or "23050".
            if (multipliction == false)
            {
                str = (Convert.ToDouble(data) / ratio).ToString();
                // Double division by zero gives infinity or NaN instead of throwing, so for ratio
                // 0 the result is replaced by the unscaled value.
                if (ratio == 0)
                {
                    str = Convert.ToDouble(data).ToString();
                }
            }
            else
            {
                str = (Convert.ToDouble(data) * ratio).ToString();
                if (ratio == 0)
                {
                    str = Convert.ToDouble(data).ToString("#0");
                }
            }

            return str;
        }

        /// <summary>
        /// AscII 2 字节
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static string ByteToAscill(int[] data, int count)
        {
            string s = "";
            // Reads count words, so count must not exceed data.Length; for each word the character
            // of byte index 1 is written before that of index 0, and null characters are dropped.
            for (int i = 0; i < count; i++)
            {
                byte[] bytes;
                bytes = HelperConvert.ToBytes(data[i]);
                string tag = "";

                for (int j = 0; j < 2; j++)
                {
                    if (j == 0)
                    {
                        tag = tag + HelperConvert.Chr(Convert.ToInt32(bytes[j])).Replace("\0", "");
                    }
                    else
                    {
                        s = s + HelperConvert.Chr(Convert.ToInt32(bytes[j])).Replace("\0", "") + tag;
                    }
                }

            }
            return s;
        }

        /// <summary>
        /// 读取8位值
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static string ByteToInt(int[] data, int count)
        {
            string s = "";
            // Low byte then high byte of each word, dash-separated, with the last dash trimmed;
            // 0x1234 gives "52-18", and count 0 gives "".
            for (int i = 0; i < count; i++)
            {

                s = s + IntToLowBit8(1, data[i]) + "-";
                s = s + IntToHighBit8(1, data[i]) + "-";
            }
            s = s.TrimEnd('-');
            return s;
        }

        public static int ByteToHigh4(int data, int num)
        {
            byte[] bytes = HelperConvert.ToBytes(data);

            // Keeps the upper four bits of byte num, so 0xA5 there gives 10.
            int line = (bytes[num] & 0xF0) >> 4;


            return line;
        }

        public static string ByteToLowBit(int data, int num, int leftNum)
        {
            byte[] bytes = HelperConvert.ToBytes(data);

            // leftNum acts as a bit mask: 0x37 masked with 0x0F gives "7".
            int line = bytes[num] & leftNum;
            string x = line.ToString();
            return x.Replace("\0", "");
        }

        public static string IntToInt32(double ratio, UInt16 data, UInt16 data2)
        {
            // data is the high word: 1 and 2 give 65538, which ratio 10 turns into "6553.8"; data
            // of 32768 or more overflows int and wraps negative when unchecked.
            int value = (data) * 256 * 256 + data2;
            string str;
            str = (Convert.ToDouble(value) / ratio).ToString();
            if (ratio == 0)
            {
                str = Convert.ToDouble(value).ToString();
            }
            return str;
        }

        /// <summary>
        /// 2*2个8位值
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static string int16ToStr(int[] data, int count)
        {
            string s = "";
            for (int i = 0; i < count; i++)
            {

                // High byte first, the reverse of ByteToInt, so 0x1234 gives "18-52".
                s = s + IntToHighBit8(1, data[i]) + "-";
                s = s + IntToLowBit8(1, data[i]) + "-";
            }
            s = s.TrimEnd('-');
            return s;
        }

        public static String IntToHighBit8(double ratio, int data)
        {

            // BitConverter follows host byte order, so index 1 is the second-lowest byte only on
            // little-endian machines.
            byte[] bytes = BitConverter.GetBytes(data);
            int x = Convert.ToInt32(bytes[1]);
            return (Convert.ToDouble(x) / ratio).ToString();
        }

        public static String IntToLowBit8(double ratio, int data)
        {
            byte[] bytes = BitConverter.GetBytes(data);
            int x = Convert.ToInt32(bytes[0]);
            return (Convert.ToDouble(x) / ratio).ToString();
        }

        public static string IntToSingleBit(int iBit, int data)
        {
            // Moves the chosen bit to position 0 and masks it: iBit 3 with data 8 gives "1".
            int x = data >> iBit;
            int x1 = x & 1;


            string str = (x1).ToString();
            return str;

        }
    }
}
