using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.IO;

namespace ShineBus.RecordProcess
{
    /// <summary>
    /// The frames of a file upload (UC_UpdateProcess): [slave][0x17][command][data…][CRC], the
    /// CRC as Device sends it (Modbus CRC-16, low byte first). The device answers each with nine
    /// bytes, [slave][0x17][command][0][0][index hi][index lo][CRC], that echo the command and,
    /// for a flash frame, its index. The two kinds of file number their commands differently,
    /// so the acknowledgements UC_UpdateProcess looks for (03 CRC, 05 flash frame, 06 end for a
    /// program file; 04 flash frame, 05 check for a certificate) are the commands themselves.
    /// </summary>
    class RecordFrameProvider : ClassProviderAbstract
    {
        /// <summary>
        /// Bytes of file data in one flash frame (每例128字节).
        /// </summary>
        public const int FrameDataLength = 128;

        private readonly byte handshake, length, crcCheck, eraser, flash, end, check, baud;

        public RecordFrameProvider(byte handshake, byte length, byte crcCheck, byte eraser, byte flash, byte end, byte check, byte baud)
        {
            this.handshake = handshake;
            this.length = length;
            this.crcCheck = crcCheck;
            this.eraser = eraser;
            this.flash = flash;
            this.end = end;
            this.check = check;
            this.baud = baud;
        }

        private static byte[] Frame(string add, byte command, params byte[] data)
        {
            List<byte> frame = new List<byte> { (byte)Convert.ToInt32(add), 0x17, command };
            frame.AddRange(data);
            CRCHelper.RsCrc(frame.ToArray(), 1, out byte crcH, out byte crcL);
            frame.Add(crcH);
            frame.Add(crcL);
            return frame.ToArray();
        }

        /// <summary>
        /// Handshake for a .hex file: the file type 16, as register 31 takes it.
        /// </summary>
        public override byte[] SHex(string add) => Frame(add, handshake, 0x10);

        /// <summary>
        /// Handshake for a .bin file: the file type 1.
        /// </summary>
        public override byte[] SBin(string add) => Frame(add, handshake, 0x01);

        /// <summary>
        /// The length as the eight hex digits given, four bytes high byte first.
        /// </summary>
        public override byte[] L(string add, string L) => Frame(add, length, CRCHelper.strToHexByte(L.PadLeft(8, '0')));

        /// <summary>
        /// The file's CRC-32 as the eight hex digits given, four bytes high byte first.
        /// </summary>
        public override byte[] CRCCheck(string add, string CRC) => Frame(add, crcCheck, CRCHelper.strToHexByte(CRC.PadLeft(8, '0')));

        public override byte[] FEraser(string add) => Frame(add, eraser);

        /// <summary>
        /// The file in frames of 128 bytes (the last one shorter): [index hi][index lo][count]
        /// [data]. The data is fileData, or the file at the path fileLength when readFile is
        /// false.
        /// </summary>
        public override List<byte[]> UFlash(string add, byte[] fileData, string fileLength, bool readFile)
        {
            if (!readFile) fileData = File.ReadAllBytes(fileLength);
            List<byte[]> frames = new List<byte[]>();
            for (int index = 0, offset = 0; offset < fileData.Length; index++, offset += FrameDataLength)
            {
                int count = Math.Min(FrameDataLength, fileData.Length - offset);
                byte[] data = new byte[3 + count];
                data[0] = (byte)(index >> 8);
                data[1] = (byte)index;
                data[2] = (byte)count;
                Array.Copy(fileData, offset, data, 3, count);
                frames.Add(Frame(add, flash, data));
            }
            return frames;
        }

        /// <summary>
        /// End of the upload; fileData, when given, goes with it.
        /// </summary>
        public override byte[] W(string add, byte[] fileData) => Frame(add, end, fileData ?? new byte[0]);

        /// <summary>
        /// Asks the device to check what it received.
        /// </summary>
        public override byte[] S(string add) => Frame(add, check);

        /// <summary>
        /// The baud rate to go back to, four bytes high byte first.
        /// </summary>
        public override byte[] ResetBuad(string add, string Buad)
        {
            int value = Convert.ToInt32(Buad);
            return Frame(add, baud, (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
        }
    }
}
