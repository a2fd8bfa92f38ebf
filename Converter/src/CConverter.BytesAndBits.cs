using System;

namespace Converter
{
    /// <summary>
    /// Diese Class ist abstrakt und stellt Funktionen für diverse Konvertierungsarbeiten zur Verfügung
    /// </summary>
    public abstract partial class CConverter
    {
        /// <summary>
        /// Diese Methode ist öffentlich und statisch. Sie verbindet exakt zwei Byte-Arrays miteinander und liefert ein resultierendes Byte-Array zurück
        /// </summary>
        /// <param name="FirstBytes">Das erste Array, das mit dem zweiten verbunden werden soll</param>
        /// <param name="SecondBytes">Das zweite Array, das an das Ende des ersten angefügt wird</param>
        /// <returns>Das resutilerende Array der Bytes</returns>
        public static byte[] JoinTwoByteArrays(byte[] FirstBytes, byte[] SecondBytes)
        {
            // If both arrays are null the result is null. If only one is null, the other array
            // itself is returned, not a copy, so the caller and the result share it.
            if ((null == FirstBytes) && (null == SecondBytes))
            { return null; }
            else if (null == FirstBytes)
            { return SecondBytes; }
            else if (null == SecondBytes)
            { return FirstBytes; }

            // The result length is the sum of both lengths. For example, 3 and 2 bytes give 5, and
            // the second array starts at index 3.
            byte[] joinedBytes = new byte[FirstBytes.Length + SecondBytes.Length];
            Array.Copy(FirstBytes, joinedBytes, FirstBytes.Length);
            // The destination offset of FirstBytes.Length places the second array directly behind
            // the first.
            Array.Copy(SecondBytes, 0, joinedBytes, FirstBytes.Length, SecondBytes.Length);
            return joinedBytes;
        }

        /// <summary>
        /// Diese Methode ist öffentlich und statisch. Sie wandelt ein zweistelliges HEX-Byte in ein echtes, natives Byte um (bspw. "5B" würde zu 91)
        /// </summary>
        /// <param name="TwoHexChars">Die beiden Strings als HEX-Wert (bspw. "4B")</param>
        /// <returns>Wandelt einen zweistelligen HEX-Wert (Bspw. 76) in ein natives Byte um</returns>
        public static byte TwoHexCharsToByte(string TwoHexChars)
        {
            int result = 0;

            try
            { if (String.IsNullOrEmpty(TwoHexChars) || TwoHexChars.Length != 2) throw new Exception(); for (int index = 0; index < TwoHexChars.Length; index++)
                { int factor = (index == 0) ? 16 : 1;
                    char current;
                    // The first character is weighted 16 and the second 1. For example, "5B" gives
                    // 5*16 + 11 = 91. Only the digits 0-9 and uppercase A-F are matched.
                    switch (current = TwoHexChars[index])
                    { case '0':
                      result += Convert.ToInt32(0 * factor); break;
                      case '1':
                      result += Convert.ToInt32(1 * factor); break;
                      case '2':
                      result += Convert.ToInt32(2 * factor); break;
                      case '3':
                      result += Convert.ToInt32(3 * factor); break;
                      case '4':
                      result += Convert.ToInt32(4 * factor); break;
                      case '5':
                      result += Convert.ToInt32(5 * factor); break;
                      case '6':
                      result += Convert.ToInt32(6 * factor); break;
                      case '7':
                      result += Convert.ToInt32(7 * factor); break;
                      case '8':
                      result += Convert.ToInt32(8 * factor); break;
                      case '9':
                      result += Convert.ToInt32(9 * factor); break;
                      case 'A':
                      result += Convert.ToInt32(10 * factor); break;
                      case 'B':
                      result += Convert.ToInt32(11 * factor); break;
                      case 'C':
                      result += Convert.ToInt32(12 * factor); break;
                      case 'D':
                      result += Convert.ToInt32(13 * factor); break;
                      case 'E':
                      result += Convert.ToInt32(14 * factor); break;
                      case 'F':
                      result += Convert.ToInt32(15 * factor); break;
                      default:
                      throw new Exception(); } } }
            catch (Exception)
            { throw; }

            // The largest reachable value is 15*16 + 15 = 255, so the conversion stays within byte
            // range.
            return Convert.ToByte(result);
        }

        /// <summary>
        /// Diese Methode ist öffentlich und statisch. Sie wandelt ein Byte (bspw. 75) in einen zweistelligen, aufgefüllten HEX-Wert um (bspw. "4B")
        /// </summary>
        /// <param name="ByteData">Ein natives Byte</param>
        /// <returns>Wandelt das angegebene Byte in eine zweistellige, aufgefüllte Hexadezimalzahl um (bspw. "4B")</returns>
        public static string ByteToTwoHexChars(byte ByteData)
        {
            // "X2" pads to two uppercase digits, so 11 gives "0B" and 75 gives "4B".
            return ByteData.ToString("X2");
        }

        /// <summary>
        /// Diese Methode ist öffentlich und statisch. Sie wandelt ein Byte (bspw. 60) in ein Bool-Array um (bspw. [false, false, true, true, true, true, false, false])
        /// </summary>
        /// <param name="ByteValue">Natives Byte</param>
        /// <returns>Ein resultierendes 8-stelliges BOOL-Array</returns>
        public static bool[] ByteToBitArray(byte ByteValue)
        {
            // Index i holds bit i of the value, lowest bit first. For example, 60 = 0b00111100
            // gives false, false, true, true, true, true, false, false.
            try
            { bool[] bits = new bool[8]; for (int bitIndex = 0; bitIndex < bits.Length; bitIndex++)
                { byte shifted = Convert.ToByte(ByteValue >> bitIndex); if ((shifted & 1) == 1)
                    { bits[bitIndex] = true; continue; }

                    bits[bitIndex] = false; }

                return bits; }
            catch (Exception)
            { return null; }
        }

        /// <summary>
        /// Wandelt ein natives Byte-Feld in ein Bool-Array um. Aus einem Byte werden demnach exakt 8 Bools.
        /// </summary>
        /// <param name="ByteValue">Das natives Byte-Feld</param>
        /// <returns>Ein Bool-Array, 8 Felder entsprechen einem Byte. Bei einem leeren Byte-Feld wird NULL geliefert</returns>
        public static bool[] ByteToBitArray(byte[] ByteValue)
        {
            // Null or empty input yields null, not an empty array.
            if (null == ByteValue || ByteValue.Length < 1)
            { return null; }

            int byteCount = ByteValue.Length;
            // Eight slots are reserved per byte. Bit i of byte k lands at index k*8 + i, so bit 0
            // of the second byte is at index 8.
            bool[] bits = new bool[8 * byteCount];

            try
            { for (int byteIndex = 0; byteIndex < byteCount; byteIndex++)
                { for (int bitIndex = 0; bitIndex < 8; bitIndex++)
                    { byte shifted = Convert.ToByte(ByteValue[byteIndex] >> bitIndex); if ((shifted & 1) == 1)
                        { bits[bitIndex + byteIndex * 8] = true; continue; }

                        bits[bitIndex + byteIndex * 8] = false; } } }
            catch (Exception)
            { }

            return bits;
        }
    }
}
