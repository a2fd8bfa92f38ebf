using System;
#region using

using System.Linq;
using System.Text;

#endregion

namespace Converter.Modbus
{
    /// <summary>
    /// Modbus Funtion Code
    /// </summary>
    public sealed class CModbusFuncCode
    {
        #region position of item from Socket

        /// <summary>
        /// Position of Data Length from beginOf Socket Received Bytes
        /// </summary>
        public const int PosIndexOfDataLengthInSocketReceivedBytes = 4;

        /// <summary>
        /// Position of Slave Address from begin of Socket Received Bytes
        /// </summary>
        public const int PosIndexOfSlaveAddressInSocketReceivedBytes = 6;

        /// <summary>
        /// Position of Func Code from begin of Socket Received Bytes
        /// </summary>
        public const int PosIndexOfFuncCodeInSocketReceivedBytes = 7;

        /// <summary>
        /// Position of Error Code from begin of Socket Received Bytes
        /// </summary>
        public const int PosIndexOfErrorCodeInSocketReceivedBytes = 8;

        /// <summary>
        /// Position of Data from begin of Socket Received Bytes
        /// </summary>
        public const int PosIndexOfDataInSocketReceivedBytes = 9;

        #endregion

        #region position of read item from RTU

        /// <summary>
        /// Position of Slave Address from begin of RTU Received Bytes
        /// </summary>
        public const int PosIndexOfSlaveAddressInRTUReceivedBytes = 0;

        /// <summary>
        /// Position of Func Code from begin of RTU Received Bytes
        /// </summary>
        public const int PosIndexOfFuncCodeInRTUReceivedBytes = 1;

        /// <summary>
        /// Position of data length from begin of RTU Received Bytes
        /// </summary>
        public const int PosIndexOfDataLengthInRTUReceivedBytes = 2;

        /// <summary>
        /// Position of error code from begin of RTU Received Bytes
        /// </summary>
        public const int PosIndexOfErrorCodeInRTUReceivedBytes = 2;

        /// <summary>
        /// Position of data from begin of RTU Received Bytes
        /// </summary>
        public const int PosIndexOfDataInRTUReceivedBytes = 3;

        #endregion

        #region position of read item from ascii string

        /// <summary>
        /// Position of Slave address in ascii recevied string
        /// </summary>
        public const int PosOfSlaveAddressInAsciiReceivedString = 2;

        /// <summary>
        /// Position of Func Code from begin of Ascii Received String
        /// </summary>
        public const int PosOfFuncCodeInAsciiReceivedString = 4;

        /// <summary>
        /// Position of Error Code from begin of Ascii Received String
        /// </summary>
        public const int PosOfErrorCodeInAsciiReceivedString = 6;

        /// <summary>
        /// Position of Data Length from begin of Ascii Received String
        /// </summary>
        public const int PosOfDataLengthInAsciiReceivedString = 6;

        /// <summary>
        /// start position of Data from begin of Ascii Received String
        /// </summary>
        public const int StartPosOfDataInAsciiReceivedString = 8;

        #endregion

        /// <summary>
        /// Read Coil Status (Bits)
        /// </summary>
        public const byte ReadCoil = 0x01;

        /// <summary>
        /// Read Input Signal Status (Bits)
        /// </summary>
        public const byte ReadInputSignal = 0x02;

        /// <summary>
        /// Read Holding Register (Words)
        /// </summary>
        public const byte ReadRegister = 0x03;

        /// <summary>
        /// Read Input Register (Words)
        /// </summary>
        public const byte ReadInputRegister = 0x04;

        /// <summary>
        /// Read Error Status
        /// </summary>
        public const byte ReadErrorStatus = 0x07;

        /// <summary>
        /// Send Back Check to Slave
        /// </summary>
        public const byte SendBackCheckToSlave = 0x08;

        /// <summary>
        /// Master ask Slave to report slave ID
        /// </summary>
        public const byte MasterAskSlaveToReportSlaveID = 0x11;

        /// <summary>
        /// Write Coil(Bit)
        /// </summary>
        public const byte WriteCoil = 0x05;

        /// <summary>
        /// Write Register (Word)
        /// </summary>
        public const byte WriteRegister = 0x06;

        /// <summary>
        /// Write Multi Coil (Bits)
        /// </summary>
        public const byte WriteMultiCoil = 0x0F;

        /// <summary>
        /// Write Multi Register (Words)
        /// </summary>
        public const byte WriteMultiRegister = 0x10;

        /// <summary>
        /// Reset communication link route
        /// </summary>
        public const byte ResetCommLinkRoute = 0x13;

        /// <summary>
        /// the information of modbus func code in Chinese or in English
        /// </summary>
        public static IModbusInfo info { get; set; }

        /// <summary>
        /// the information of modbus func code in chinese
        /// </summary>
        public static void Chinese()
        {
            //////////////////////
            //Create chinese desc for modbus func code
            info = new Chinese();
        }

        /// <summary>
        /// the information of modbus func code in English
        /// </summary>
        public static void English()
        {
            //////////////////////
            //Create Eonlish desc for modbus func code
            info = new English();
        }

        /// <summary>
        /// Get the description of funcCode
        /// </summary>
        /// <param name="FuncCode">Modbus function code</param>
        /// <returns>the description information of FuncCode</returns>
        static public string FuncInfo(ModbusFuncCode FuncCode)
        {
            // strInfo is left unassigned here; every case below, including default, assigns it, so
            // the return compiles. A new case that does not assign it will not compile. Because
            // info is tested for null on every call, setting info back to null brings Chinese text
            // back on the next lookup, and English text is returned only after English() has been
            // called.
            string strInfo;

            //////////////////////
            //if use default, chinese is it
            if (null == info)
                Chinese();

            //////////////////////
            //get the funcInfo
            switch (FuncCode)
            {
                // The text for each case comes from whichever IModbusInfo object info holds at the
                // time of the call, so changing language between calls changes the result for the
                // same code. Matching is on ModbusFuncCode members, not on the byte constants
                // above, so a raw byte taken from a reply has to be cast to the enum before it is
                // passed in.
                case ModbusFuncCode.ReadCoil: //Read Coil Status (Bits)
                    strInfo = info.ReadCoil;
                    break;

                case ModbusFuncCode.ReadInputSignal: //Read Input Signal Status (Bits)
                    strInfo = info.ReadInputSignal;
                    break;

                case ModbusFuncCode.ReadRegister: //Read Holding Register (Words)
                    strInfo = info.ReadRegister;
                    break;

                case ModbusFuncCode.ReadInputRegister: //Read Input Register (Words)
                    strInfo = info.ReadInputRegister;
                    break;

                case ModbusFuncCode.ReadErrorStatus: //Read Error Status
                    strInfo = info.ReadErrorStatus;
                    break;

                case ModbusFuncCode.SendBackCheckToSlave: //Send Back Check to Slave
                    strInfo = info.SendBackCheckToSlave;
                    break;

                // The byte constant for this operation is 0x11, which is 17 in decimal, not 11.
                case ModbusFuncCode.MasterAskSlaveToReportSlaveID: //Master ask Slave to report slave ID
                    strInfo = info.MasterAskSlaveToReportSlaveID;
                    break;

                case ModbusFuncCode.WriteCoil: //Write Coil(Bit)
                    strInfo = info.WriteCoil;
                    break;

                case ModbusFuncCode.WriteRegister: //Write Register (Word)
                    strInfo = info.WriteRegister;
                    break;

                case ModbusFuncCode.WriteMultiCoil: //Write Multi Coil (Bits)
                    strInfo = info.WriteMultiCoil;
                    break;

                case ModbusFuncCode.WriteMultiRegister: //Write Multi Register (Words)
                    strInfo = info.WriteMultiRegister;
                    break;

                case ModbusFuncCode.ResetCommLinkRoute: //Reset communication link route
                    strInfo = info.ResetCommLinkRoute;
                    break;

                // Any other value, such as an exception reply code or an enum member with no case
                // here, yields an empty string rather than null, so callers can show or compare
                // the result without a null check.
                default:
                    strInfo = "";
                    break;
            }

            //return the Info
            return strInfo;
        }
    }
}
