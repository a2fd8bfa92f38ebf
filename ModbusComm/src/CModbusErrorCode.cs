/*
 * Reads the function code and the byte after it from a Modbus reply in ASCII, RTU or socket
 * framing. Only when the function code marks an exception does it build a CReadbackData. That
 * object holds the raw reply, both codes, a function description and a message. Byte positions
 * come from CModbusFuncCode, and the error text is looked up by reflection on
 * CModbusFuncCode.info.
 */
using Converter;
using Converter.Modbus;
using System.Text;

namespace ModbusComm
{
    /// <summary>
    /// 分析从站回复中的异常码：功能码最高位为1时，其后一个字节是异常码。
    /// </summary>
    public static class CModbusErrorCode
    {
        /// <summary>
        /// 回复中没有异常码时返回null；否则返回含功能码、异常码及其说明的CReadbackData
        /// </summary>
        public static CReadbackData AnalysisErrorCode(byte[] MsgWithErrorCode, ModbusCommType CommType)
        {
            byte FuncCode, ErrorCode;
            // ASCII replies carry each byte as two hex characters, so the two characters at each
            // position are converted back to a byte.
            if (CommType == ModbusCommType.Ascii)
            {
                string Msg = Encoding.ASCII.GetString(MsgWithErrorCode);
                FuncCode = CConverter.TwoHexCharsToByte(Strings.Mid(Msg, CModbusFuncCode.PosOfFuncCodeInAsciiReceivedString, 2));
                ErrorCode = CConverter.TwoHexCharsToByte(Strings.Mid(Msg, CModbusFuncCode.PosOfErrorCodeInAsciiReceivedString, 2));
            }
            else if (CommType == ModbusCommType.RTU)
            {
                FuncCode = MsgWithErrorCode[CModbusFuncCode.PosIndexOfFuncCodeInRTUReceivedBytes];
                ErrorCode = MsgWithErrorCode[CModbusFuncCode.PosIndexOfErrorCodeInRTUReceivedBytes];
            }
            else
            {
                // Any framing other than ASCII and RTU is read with the socket offsets.
                FuncCode = MsgWithErrorCode[CModbusFuncCode.PosIndexOfFuncCodeInSocketReceivedBytes];
                ErrorCode = MsgWithErrorCode[CModbusFuncCode.PosIndexOfErrorCodeInSocketReceivedBytes];
            }
            // A normal reply keeps bit 7 clear; for example, 0x83 is an exception reply to
            // function 0x03.
            if ((FuncCode & 0x80) == 0)
            {
                return null;
            }

            CReadbackData ReadbackData = new CReadbackData();
            ReadbackData.ReceivedBytes = MsgWithErrorCode;
            ReadbackData.FuncCode = FuncCode;
            // The function is described by its code with the exception bit removed.
            ReadbackData.FuncDescription = CModbusFuncCode.FuncInfo((ModbusFuncCode)(FuncCode & 0x7F));
            ReadbackData.ErrorCode = ErrorCode;
            // IModbusInfo 的属性与 ModbusErrCode 的成员同名
            object ErrorText = typeof(IModbusInfo).GetProperty(((ModbusErrCode)ErrorCode).ToString())?.GetValue(CModbusFuncCode.info);
            // If no IModbusInfo property matches the error code's name, ErrorText is null and the
            // message ends after the codes. For example, 0x83 with 0x02 puts 03 and 02 in the
            // brackets.
            ReadbackData.ErrorMsg = "功能码 [" + (FuncCode & 0x7F).ToString("X2") + "] 返回异常码 [" + ErrorCode.ToString("X2") + "] " + ErrorText;
            return ReadbackData;
        }
    }
}
