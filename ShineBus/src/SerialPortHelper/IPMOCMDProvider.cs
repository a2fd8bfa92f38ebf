/*
 * Builds serial request frames as byte arrays: a station byte parsed from id, the function code, a
 * big-endian 16-bit address or count, a chip ID and a page or wave index, then any payload, all
 * closed by a CRC16 from HelperCRC. Each builder logs any exception and returns null instead of
 * throwing, so callers must check the result before sending.
 */
using ShineBus.ConvertHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DuiHelpers;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// IPMOS协议
    /// </summary>
    public static class IPMOCMDProvider
    {
        /// <summary>
        /// 读取参数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="function"></param>
        /// <param name="count"></param>
        /// <param name="ChipID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static byte[] ReadParaData(string id, byte function, Int16 count, byte ChipID, byte pageIndex,Int16 length)
        {
            try
            {
                List<byte> readParaData = new List<byte>();
                // Only the low 8 bits of the parsed id survive the cast, so 257 becomes 1; a
                // non-numeric id throws and ends in the catch.
                readParaData.Add((byte)Convert.ToInt32(id));
                readParaData.Add(function);
                // High byte first: 0x0102 becomes 0x01, 0x02; the byte cast keeps the low 8 bits,
                // so negative values still split into their two's-complement bytes.
                readParaData.Add((byte)(count >> 8));
                readParaData.Add((byte)(count & 0xFF));

                readParaData.Add(ChipID);
                readParaData.Add(pageIndex);

                readParaData.Add((byte)(length >> 8));
                readParaData.Add((byte)(length & 0xFF));

                // The CRC covers every byte added before it, so it has to be appended last.
                readParaData.AddRange(HelperCRC.GetCRC16(readParaData.ToArray(), false));
                return readParaData.ToArray();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.数据库日志, 1);
                return null;
            }
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="function"></param>
        /// <param name="count"></param>
        /// <param name="ChipID"></param>
        /// <param name="pageIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static byte[] SetParaData(string id, byte function, Int16 count, byte ChipID, byte pageIndex, IEnumerable<Int16> value)
        {
            try
            {
                List<byte> setParaData = new List<byte>();
                setParaData.Add((byte)Convert.ToInt32(id));
                setParaData.Add(function);
                setParaData.Add((byte)(count >> 8));
                setParaData.Add((byte)(count & 0xFF));
                setParaData.Add(ChipID);
                setParaData.Add((pageIndex));
                // Each value is reversed on little-endian hosts so it goes out high byte first
                // like the header fields, e.g. 0x0A0B as 0x0A, 0x0B; a null value makes foreach
                // throw, ending in the catch.
                foreach (Int16 item in value)
                {
                    var bytesValue = BitConverter.GetBytes(item);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(bytesValue);
                    }
                    setParaData.AddRange(bytesValue);
                }
                setParaData.AddRange(HelperCRC.GetCRC16(setParaData.ToArray(), false));
                return setParaData.ToArray();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.数据库日志, 1);
                return null;
            }
        }

        /// <summary>
        /// Uses the same header as SetParaData with WaveIndex in the index slot, followed by the
        /// values, then sample rate and point count, each high byte first, and finally the CRC.
        /// </summary>
        public static byte[] ReadParaWave(string id, byte function, Int16 addr, byte ID, byte WaveIndex, IEnumerable<Int16> value, Int16 sampleRate, Int16 wavePointCount)
        {
            try
            {
                List<byte> readParaWave = new List<byte>();
                readParaWave.Add((byte)Convert.ToInt32(id));
                readParaWave.Add(function);
                readParaWave.Add((byte)(addr >> 8));
                readParaWave.Add((byte)(addr & 0xFF));
                readParaWave.Add(ID);
                readParaWave.Add(WaveIndex);
                foreach (Int16 item in value)
                {
                    var bytesValue = BitConverter.GetBytes(item);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(bytesValue);
                    }
                    readParaWave.AddRange(bytesValue);
                }
                readParaWave.Add((byte)(sampleRate >> 8));
                readParaWave.Add((byte)(sampleRate & 0xFF));
                readParaWave.Add((byte)(wavePointCount >> 8));
                readParaWave.Add((byte)(wavePointCount & 0xFF));

                readParaWave.AddRange(HelperCRC.GetCRC16(readParaWave.ToArray(), false));
                return readParaWave.ToArray();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.数据库日志, 1);
                return null;
            }
        }
    }
}
