/*
 * Decodes one captured frame into a short summary text and publishes it through
 * HelpAction.OnAfterAddData as a six-string tuple for listeners to display. The function code
 * comes from the second byte and is compared as two-digit uppercase hex. The type argument chooses
 * the branch: "R" uses the receive layouts, and any other value uses the send layouts. Codes 86,
 * 83 and 84 are not decoded. When data is null nothing is published, and any exception is logged
 * instead of reaching the caller.
 */
using DuiHelpers;
using Obvalio.Component.Cls;
using System;

namespace Obvalio.Component.UploadData
{
    /// <summary>
    /// Holds no state, so every call works only on its own arguments and the shared event.
    /// </summary>
    public static class DataMessageMonitor
    {
        /// <summary>
        /// msg is the fallback summary whenever no branch below overwrites msg1.
        /// </summary>
        public static void AddData(string type, byte[] data, int length, string msg)
        {
            try
            {
                var types = type;
                var funcCode = "";
                // Milliseconds are joined with a colon, not a dot, so two frames logged in the
                // same second can still be ordered.
                var dTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff");
                var msg1 = msg;
                string[] strDatas = null;

                var HexStr = "";
                if (data != null)
                {
                    // Uses an empty separator, so byte n sits at characters 2n to 2n+1 of HexStr.
                    // Every Substring offset below counts characters, so Substring(4, 4) means
                    // bytes 2 and 3.
                    HexStr += DuiHelperConvert.BytesToHexStringSplitByChar(data, "");
                    // data[1] of 12 becomes "0C". Every later test matches strings in this
                    // uppercase form.
                    var func = data[1].ToString("X2");
                    funcCode = func;

                    // For these three codes the else branch at the end puts msg into the hex
                    // column, and msg1 keeps msg as well.
                    if (func != "86" && func != "83" && func != "84")
                    {
                        // The test is an exact, case-sensitive match, so "r" takes the send
                        // branch.
                        if (type == "R")
                        {
                            if (func == "06" && data.Length == 5)
                            {
                                var addr = data[2] * 256 + data[3];
                                var datacount = data[4] * 256 + data[5];
                                msg1 = $"{func}:已接收-Addr:{addr}-数值:{datacount} ";
                            }
                            else if (func == "03" || func == "04")
                            {
                                msg1 = $"{func}已接收";

                                var dd = "";
                                // Starts at character 6, so the first three bytes are skipped. The
                                // loop then lists every decoded value except the last one.
                                var lst1 = DuiHelperConvert.ByteToLstInt(HexStr.Substring(6, HexStr.Length - 6));
                                for (int i = 0; i < lst1.Count - 1; i++)
                                {
                                    dd += lst1[i].ToString() + ",";
                                }
                                msg1 = $"{func}:已接收-数据数量{lst1.Count - 1},数量集合:{dd}";

                            }
                            else if (func == "0C")
                            {
                                // Receive layout: bytes 2-3 are the address, byte 4 the chip ID,
                                // byte 5 the sequence number, and bytes 6-13 give the four WaveID
                                // parts.
                                var addr = DuiHelperConvert.TwoByteToInt(HexStr.Substring(4, 4));
                                var chipid = DuiHelperConvert.TwoHexCharsToByte(HexStr.Substring(8, 2));
                                var waveseqno = DuiHelperConvert.TwoHexCharsToByte(HexStr.Substring(10, 2));
                                var lst2 = DuiHelperConvert.ByteToLstInt(HexStr.Substring(12, 16));

                                // Needs at least four decoded values, otherwise the indexer throws
                                // and the catch logs it.
                                var WaveIDs = $"{lst2[0]}_{lst2[1]}_{lst2[2]}_{lst2[3]}";
                                int samplingrate = DuiHelperConvert.TwoByteToInt(HexStr.Substring(28, 4));

                                var dd2 = "";
                                // With a length of HexStr.Length - 36 from character 32, the
                                // payload runs from byte 16 and leaves out the last two bytes. A
                                // 24-byte frame gives 48 hex characters, so 12 characters, that is
                                // bytes 16-21.
                                var lst3 = DuiHelperConvert.ByteToLstInt(HexStr.Substring(32, HexStr.Length - 36));
                                for (int i = 0; i < lst3.Count; i++)
                                {
                                    dd2 += lst3[i].ToString() + ",";
                                }
                                msg1 = $"{func}:已接收-Addr:帧字节:{addr}-芯片ID:{chipid}-波形序列号:{waveseqno}-WaveID集合:{WaveIDs}-采样率:{samplingrate}-数据数量{lst3.Count},数量集合:{dd2}";
                            }
                            else if (func == "0A" || func == "0B" || func == "10")
                            {
                                var addr = DuiHelperConvert.TwoByteToInt(HexStr.Substring(4, 4));
                                // An address of zero gives only the short received text, without
                                // chip or page fields.
                                if (addr > 0)
                                {
                                    var chipid = DuiHelperConvert.TwoHexCharsToByte(HexStr.Substring(8, 2));
                                    var PageID = DuiHelperConvert.TwoHexCharsToByte(HexStr.Substring(10, 2));
                                    var lst = DuiHelperConvert.ByteToLstInt(HexStr.Substring(12, HexStr.Length - 16));
                                    var res = "";
                                    for (int i = 0; i < lst.Count; i++)
                                    {
                                        res += $"{i + 1}: " + lst[i].ToString() + ", ";
                                    }

                                    // If the payload decodes to no values, msg1 keeps the caller's
                                    // msg.
                                    if (lst.Count > 0)
                                        msg1 = $"{func}:已接收-Addr:帧字节:{addr}-芯片ID:{chipid}-PageID:{PageID}&数据数量{lst.Count},数量集合==>{res}";
                                }
                                else
                                {
                                    msg1 = $"{func}已接收";

                                }
                            }
                            else
                            {
                                msg1 = $"{func}已接收";
                            }
                        }
                        else
                        {
                            if (func == "03" || func == "06" || func == "04")
                            {
                                // Bytes 2-3 and 4-5 are read as big-endian pairs, so 00 64 gives
                                // 100.
                                var addr = data[2] * 256 + data[3];
                                var datacount = data[4] * 256 + data[5];
                                string type12 = "Length";
                                // Code 06 gets the setting-value label. Codes 03 and 04 keep
                                // "Length".
                                if (func == "06" || func == "10")
                                {
                                    type12 = $"设置值";
                                }
                                msg1 = $"{func}:已发送-Addr:{addr}-{type12}:{datacount} ";
                            }
                            else if (func == "0C")
                            {
                                //AA 03 0C 00 00 00 57 2C 86 7F 00 00 00 00 00 00 00 FF FF FF FF 00 EA 00 C8 E7 0D 0D 0A
                                var addr = DuiHelperConvert.TwoByteToInt(HexStr.Substring(4, 4));
                                var chipid = DuiHelperConvert.TwoHexCharsToByte(HexStr.Substring(8, 2));
                                var WaveSeqNo = DuiHelperConvert.TwoHexCharsToByte(HexStr.Substring(10, 2));
                                var lst = DuiHelperConvert.ByteToLstInt(HexStr.Substring(12, 16));
                                var WaveIDs = $"{lst[0]}_{lst[1]}_{lst[2]}_{lst[3]}";
                                int samplingrate = DuiHelperConvert.TwoByteToInt(HexStr.Substring(28, 4)); //采样率
                                // Bytes 16-17, so a send frame with this code needs at least 18
                                // bytes before this line runs.
                                int waveCount = DuiHelperConvert.TwoByteToInt(HexStr.Substring(32, 4)); //波形点数
                                msg1 = $"{func}:已发送-Addr:帧字节:{addr}-芯片ID:{chipid}-波形序列号:{WaveSeqNo}-WaveID集合:{WaveIDs}-采样率:{samplingrate}-波形点数:{waveCount}";
                            }
                            else
                            {
                                msg1 = $"{func}已发送";
                            }

                        }

                    }
                    else
                    {
                        HexStr = msg;
                    }

                    // Listeners read the fields by position: the fixed label, direction, function
                    // code, timestamp, hex or message text, and summary. With no subscriber the
                    // call does nothing.
                    var t = new Tuple<string, string, string, string, string, string>("ModuleTypeName", types, funcCode, dTime, HexStr, msg1);
                    HelpAction.OnAfterAddData?.Invoke(t);
                }
            }
            catch (Exception ex)
            {
                // Frames too short for their layout throw in Substring or the indexers. They end
                // up here, so no tuple is published.
                DuiHelperLog.WriteErrorLog(ex, LogType.TxtLog, 1);
            }

        }
    }
}
