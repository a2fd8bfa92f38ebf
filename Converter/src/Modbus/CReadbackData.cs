using System;
using System.Linq;
using System.Text;

namespace Converter.Modbus
{
    /// <summary>
    /// Return back from modbus instrument. (Ascii only)
    /// </summary>
    public class CReadbackData
    {
        #region Properties

        /// <summary>
        /// Received data from instrument as ascii format.
        /// </summary>
        public string ReceivedString;

        /// <summary>
        /// Received data from instrument.
        /// </summary>
        public byte[] ReceivedBytes;

        /// <summary>
        /// A hex byte, target slave address
        /// </summary>
        public byte SlaveAddress;

        /// <summary>
        /// Function code in hex. Represent the operation user requested.
        /// </summary>
        public byte FuncCode;

        /// <summary>
        /// Operation that user requested. Detail is as blow:
        /// FuncCode :
        /// 01 = Read Coil Status (Bits)
        /// 02 = Read Input Signal Status (Bits)
        /// 03 = Read Holding Register (Words)
        /// 04 = Read Input Register (Words)
        /// 07 = Read Error Status
        /// 08 = Send Back Check to Slave
        /// 11 = Master ask Slave to report slave ID
        /// 05 = Write Coil(Bit)
        /// 06 = Write Register (Word)
        /// 15(0x0F) = Write Multi Coil (Bits)
        /// 16(0x10) = Write Multi Register (Words)
        /// 8A = received exception code, check ErrorCode and ErrorMsg for details
        /// 19(0x13) = Reset communication link route
        /// </summary>
        public string FuncDescription;

        /// <summary>
        /// Return back from instrument after calculating the CRC value.
        /// </summary>
        public byte ErrorCode;

        /// <summary>
        /// Message from instrument after calculating the CRC value. Detail is as blow:
        /// 01 = Slave address mismatch
        /// 02 = User operation not support.
        /// 03 = Reply data address mismatch or Reply data length mismatch
        /// 04 = Gateway time out, and No response from Slave Device
        /// 05 = No acknowledge case in which this exception code does not require error handling
        /// </summary>
        public string ErrorMsg;

        /// <summary>
        /// Data string of received information when readback from instrument
        /// </summary>
        public string DataString;

        /// <summary>
        /// Data bytes of received information when readback from instrument
        /// </summary>
        public byte[] DataBytes;

        /// <summary>
        /// Time of received
        /// </summary>
        public DateTime ReceivedDateTime;

        /// <summary>
        /// Check if above data is correct by error/fault detecting of the communication 
        /// protocol method of Cyclical Redundancy Check (CRC)
        /// </summary>
        public bool IsCRCOK;

        /// <summary>
        /// Check if above data is correct by error/fault detecting of the communication 
        /// protocol method of Longitudinal Rendundancy Check (LRC)
        /// </summary>
        public bool IsLRCOK;

        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CReadbackData()
        {
            // Text fields start as empty strings, not null, so a reply that was never decoded can
            // still be shown or concatenated without null checks.
            ReceivedString = "";
            // The byte arrays stay null until a reply is decoded, so check them for null before
            // reading Length.
            ReceivedBytes = null;
            SlaveAddress = 0;
            // Zero matches none of the function codes in CModbusFuncCode and none of the listed
            // error codes, so it marks a reply that has not been filled in.
            FuncCode = 0;
            FuncDescription = "";
            ErrorCode = 0;
            ErrorMsg = "";
            DataString = "";
            DataBytes = null;
            // This is stamped with local time when the object is built, not when the bytes arrive,
            // unless the decoder overwrites it.
            ReceivedDateTime = DateTime.Now;
            // Both checks start as failed, so a reply that was never verified is not taken as
            // valid.
            IsCRCOK = false;
            IsLRCOK = false;
        }

        #endregion
    }
}
