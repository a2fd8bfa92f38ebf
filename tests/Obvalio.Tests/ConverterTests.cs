/*
 * Checks CConverter's conversions between bytes, numbers, hex text and bits under each BytesFormat
 * byte order, along with the Modbus ASCII LRC helpers, the function-code texts, and what short or
 * null input returns. It also checks what happens once the trial is due. That test runs in a
 * separate AppDomain, because it sets a static flag on Constants that would otherwise stay set for
 * every later test in the process.
 */
using System;
using Converter;
using Converter.Modbus;
using Xunit;

namespace Obvalio.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// Shared four-byte input; the trial probe reads it inside its own AppDomain, where the
        /// static is initialised again.
        /// </summary>
        static readonly byte[] B4 = { 0x11, 0x22, 0x33, 0x44 };

        [Fact]
        public void BytesToNumbersInEachByteOrder()
        {
            byte[] b = { 0x00, 0x00, 0x01, 0x00 };
            // For bytes 00 00 01 00: ABCD reads them least significant first, 0x00010000 = 65536;
            // DCBA reverses them to 0x00000100 = 256; CDAB swaps the two halves, giving 1; BADC
            // swaps each pair, giving 0x01000000.
            Assert.Equal(65536, CConverter.ToInt32(b, BytesFormat.ABCD));
            Assert.Equal(256, CConverter.ToInt32(b, BytesFormat.DCBA));
            Assert.Equal(1, CConverter.ToInt32(b, BytesFormat.CDAB));
            Assert.Equal(16777216, CConverter.ToInt32(b, BytesFormat.BADC));
            // Two-byte values follow the same rule: ABCD is little-endian, DCBA big-endian.
            Assert.Equal(0x2211, CConverter.ToUInt16(new byte[] { 0x11, 0x22 }, BytesFormat.ABCD));
            Assert.Equal(0x1122, CConverter.ToInt16(new byte[] { 0x11, 0x22 }, BytesFormat.DCBA));
            Assert.Equal(1.5, CConverter.ToDouble(BitConverter.GetBytes(1.5), BytesFormat.ABCD));
            // The plain 0 format reads BitConverter's own bytes back unchanged.
            Assert.Equal(-2L, CConverter.ToInt64(BitConverter.GetBytes(-2L), 0));
            Assert.Equal(2.5f, CConverter.ToFloat(BitConverter.GetBytes(2.5f), 0));
        }

        [Fact]
        public void NumbersToBytesInEachByteOrder()
        {
            // Writing mirrors reading: 0x11223344 is 44 33 22 11 in ABCD and Arduino and 11 22 33
            // 44 in DCBA, with the pairs swapped in BADC and the halves swapped in CDAB.
            Assert.Equal(new byte[] { 0x44, 0x33, 0x22, 0x11 }, CConverter.ToBytes(0x11223344, BytesFormat.ABCD));
            Assert.Equal(new byte[] { 0x11, 0x22, 0x33, 0x44 }, CConverter.ToBytes(0x11223344, BytesFormat.DCBA));
            Assert.Equal(new byte[] { 0x33, 0x44, 0x11, 0x22 }, CConverter.ToBytes(0x11223344, BytesFormat.BADC));
            Assert.Equal(new byte[] { 0x22, 0x11, 0x44, 0x33 }, CConverter.ToBytes(0x11223344, BytesFormat.CDAB));
            Assert.Equal(new byte[] { 0x44, 0x33, 0x22, 0x11 }, CConverter.ToBytes(0x11223344, BytesFormat.Arduino));
            Assert.Equal(new byte[] { 0x11, 0x22 }, CConverter.ToBytes((short)0x1122, BytesFormat.DCBA));
            // Without a format the bytes equal BitConverter's.
            Assert.Equal(BitConverter.GetBytes(3.25), CConverter.ToBytes(3.25));
        }

        [Fact]
        public void ArraysRoundTrip()
        {
            ushort[] values = { 1, 0x1234, 0xFFFF };
            // Each ushort is written low byte first, one element after another.
            byte[] le = CConverter.ToBytes(values, BytesFormat.LittleEndian);
            Assert.Equal(new byte[] { 1, 0, 0x34, 0x12, 0xFF, 0xFF }, le);
            // ABCD reads two-byte values the same way, so the array round-trips.
            Assert.Equal(values, CConverter.ToUInt16Array(le, BytesFormat.ABCD));
            // DCBA swaps the bytes inside each element but keeps the elements in order.
            Assert.Equal(new byte[] { 0, 1, 0x12, 0x34, 0xFF, 0xFF }, CConverter.ToBytes(values, BytesFormat.DCBA));
            int[] ints = { -1, 7 };
            // Writing and reading in the same CDAB order gives the values back, -1 included.
            Assert.Equal(ints, CConverter.ToInt32Array(CConverter.ToBytes(ints, BytesFormat.CDAB), BytesFormat.CDAB));
            double[] d = { 0.5, -8 };
            Assert.Equal(d, CConverter.ToDoubleArray(CConverter.ToBytes(d)));
            // Without a format, 01 02 reads little-endian as 0x0201.
            Assert.Equal(new short[] { 0x0201 }, CConverter.ToInt16Array(new byte[] { 1, 2 }));
        }

        [Fact]
        public void HexTextToBytesAndBack()
        {
            // A dash between the pairs and lower-case digits are accepted.
            Assert.Equal(new byte[] { 0xAB, 0xCD }, CConverter.Hex4StrTo2Bytes("ab-cd"));
            Assert.Equal(new byte[] { 0x12, 0x34, 0x56, 0x78 }, CConverter.Hex8StrTo4Bytes("12345678"));
            Assert.Equal(new byte[] { 0x7F }, CConverter.Hex2StrTo1Byte("7F"));
            Assert.Equal(0x5B, CConverter.TwoHexCharsToByte("5B"));
            Assert.Equal("4B", CConverter.ByteToTwoHexChars(0x4B));
            Assert.Equal("FF", CConverter.IntToHexString(255));
            Assert.Equal(0x1A2B, CConverter.HexStringToInt("1A2B"));
            // Each space-separated pair is a character code: 0x41 and 0x42 are A and B.
            Assert.Equal("AB", CConverter.HexStringSplitByCharToASCIIString("41 42", " "));
            // Every occurrence of the separator is removed, doubled ones included.
            Assert.Equal("AABB", CConverter.RemoveSplitChars("AA--BB", "-"));
            // The hex format comes from the hidden string store; its stand-in gives "", so bytes print in decimal.
            Assert.Equal("10:255", CConverter.Bytes1To2HexStr(new byte[] { 0x0A, 0xFF }, ":"));
        }

        [Fact]
        public void BitsAndBytes()
        {
            // Bit 0, the least significant, comes first: 0x05 sets bits 0 and 2.
            bool[] bits = CConverter.ByteToBitArray((byte)0x05);
            Assert.Equal(new[] { true, false, true, false, false, false, false, false }, bits);
            Assert.Equal(new byte[] { 0x05 }, CConverter.BitArrayToByte(bits));
            // Eight bits for each byte of the array.
            Assert.Equal(16, CConverter.ByteToBitArray(new byte[] { 1, 2 }).Length);
            Assert.Equal(new byte[] { 1, 2, 3 }, CConverter.JoinTwoByteArrays(new byte[] { 1 }, new byte[] { 2, 3 }));
            // Two bytes starting at index 1.
            Assert.Equal(new byte[] { 2, 3 }, CConverter.CopyBytes(new byte[] { 1, 2, 3 }, 2, 1));
        }

        /// <summary>
        /// The LRC is the two's complement of the byte sum: 0x01 + 0x03 = 0x04, which negated
        /// modulo 256 is 0xFC, and the leading colon is not counted. Three characters don't form
        /// whole hex pairs and give an empty string.
        /// </summary>
        [Fact]
        public void ModbusAsciiLrc()
        {
            // The check value comes back as two hex characters of the byte.
            Assert.Equal("FC", LrcCalculator.CalcLRCString(":0103"));
            Assert.Equal("", LrcCalculator.CalcLRCString("010"));
        }

        [Fact]
        public void FunctionCodeTexts()
        {
            // Switches the static text table to English; info holds the current table.
            CModbusFuncCode.English();
            Assert.Equal(new English().ReadCoil, CModbusFuncCode.FuncInfo(ModbusFuncCode.ReadCoil));
            Assert.NotEqual(CModbusFuncCode.FuncInfo(ModbusFuncCode.ReadCoil), CModbusFuncCode.FuncInfo(ModbusFuncCode.WriteMultiRegister));
            // A code with no text gives an empty string.
            Assert.Equal("", CModbusFuncCode.FuncInfo((ModbusFuncCode)0x7F));
            // Chinese texts are hidden in the string store; its stand-in gives "" for each.
            CModbusFuncCode.info = null;
            // With the table cleared, FuncInfo builds the Chinese one itself.
            Assert.Equal("", CModbusFuncCode.FuncInfo(ModbusFuncCode.WriteCoil));
            Assert.IsType<Chinese>(CModbusFuncCode.info);
        }

        [Fact]
        public void ShortOrMissingInputGivesNullOrZero()
        {
            // Three bytes are too few for a four-byte reorder.
            Assert.Null(CConverter.Reorder4BytesData(new byte[] { 1, 2, 3 }, BytesFormat.ABCD));
            Assert.Null(CConverter.Reorder2BytesData(null, BytesFormat.ABCD));
            // Five bytes give 0 rather than the first four read as an int.
            Assert.Equal(0, CConverter.ToInt32(new byte[] { 1, 2, 3, 4, 5 }, BytesFormat.ABCD));
            // An odd count of hex digits gives null.
            Assert.Null(CConverter.Hex4StrTo2Bytes("ABC"));
            // Seven bits don't make a byte.
            Assert.Null(CConverter.BitArrayToByte(new bool[7]));
            // Mid from position 3 of a three-character text gives an empty string, not an
            // exception.
            Assert.Equal("", Strings.Mid("abc", 3, 5));
            // With offset 2 only B4's last two bytes are taken, and ABCD leaves them in their
            // order.
            Assert.Equal(new byte[] { 0x33, 0x44 }, CConverter.Reorder2BytesData(B4, BytesFormat.ABCD, 2));
        }

        [Fact]
        public void TrialOverStopsConversionsAndChineseTexts()
        {
            // The new domain reuses this one's setup, so it loads the same assemblies from the
            // same folder.
            var domain = AppDomain.CreateDomain("trial", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Made inside the new domain; the call below runs there through a proxy.
                var probe = (TrialProbe)domain.CreateInstanceAndUnwrap(typeof(TrialProbe).Assembly.FullName, typeof(TrialProbe).FullName);
                // Once the trial is due, ToInt32 gives 0, ToBytes gives null, and building the
                // Chinese texts throws InvalidOperationException.
                Assert.Equal("0|null|InvalidOperationException", probe.RunPastTrial());
            }
            finally { AppDomain.Unload(domain); }
        }

        /// <summary>
        /// Deriving from MarshalByRefObject makes it run in the domain that created it instead of
        /// being copied across.
        /// </summary>
        public class TrialProbe : MarshalByRefObject
        {
            public string RunPastTrial()
            {
                // Sets the static flag through reflection, inside this domain only.
                typeof(Constants).GetProperty("UseLimitedRightIsDue").SetValue(null, true);
                string bytes = CConverter.ToBytes(1, BytesFormat.ABCD) == null ? "null" : "bytes";
                string chinese;
                // The exception's type name is returned, not thrown, so it crosses back as text.
                try { new Chinese(); chinese = "built"; }
                catch (InvalidOperationException e) { chinese = e.GetType().Name; }
                return CConverter.ToInt32(B4, BytesFormat.ABCD) + "|" + bytes + "|" + chinese;
            }
        }

        [Fact]
        public void ModbusAsciiFramesCheckOut()
        {
            // A trailing CR LF is not counted either.
            Assert.Equal("FC", LrcCalculator.CalcLRCString("0103\r\n"));
            // The frame is the colon, the text, its LRC and CR LF.
            byte[] frame = LrcCalculator.CalcResultsIncludeLRC("0103");
            Assert.Equal(":0103FC\r\n", System.Text.Encoding.ASCII.GetString(frame));
            // Both checks accept the frame just built, as bytes and as text.
            Assert.True(LrcCalculator.CalcLRCForReceivedBytesFromSlave(frame));
            Assert.True(LrcCalculator.CalcLRCForReceivedStringFromSlave(":0103FC\r\n"));
        }

        [Fact]
        public void ValuesFromAnOffsetOrOfExactLength()
        {
            // The offset skips the two leading 9s.
            Assert.Equal(new short[] { 0x0201 }, CConverter.ToInt16Array(new byte[] { 9, 9, 1, 2 }, BytesFormat.ABCD, 2));
            // DCBA on a two-byte hex value swaps its byte pairs.
            Assert.Equal("3412", CConverter.ReorderHexStrData("1234", BytesFormat.DCBA, ByteCount.Short));
        }
    }
}
