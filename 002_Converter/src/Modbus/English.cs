using System;

namespace Converter.Modbus
{
    /// <summary>
    /// One language's texts for the IModbusInfo interface. The class holds no state, so one
    /// instance can be shared, and each getter always returns the same interned literal.
    /// </summary>
    public class English : IModbusInfo
    {
        public string ReadCoil
        {
            get
            {
                // Each function text starts with the two-digit hex function code, then "(HEX) :",
                // then the name. Code that splits or sorts these texts relies on that prefix
                // staying in place.
                string result = "01(HEX) :Read Coil";
                return result;
            }
        }

        public string ReadInputSignal
        {
            get
            {
                string result = "02(HEX) :Read Input Status";
                return result;
            }
        }

        public string ReadRegister
        {
            get
            {
                string result = "03(HEX) :Read Holding Registers";
                return result;
            }
        }

        public string ReadInputRegister
        {
            get
            {
                string result = "04(HEX) :Read Input Registers";
                return result;
            }
        }

        public string ReadErrorStatus
        {
            get
            {
                string result = "07(HEX) :Read Exception Status";
                return result;
            }
        }

        public string SendBackCheckToSlave
        {
            get
            {
                string result = "08(HEX) :Loopback Test";
                return result;
            }
        }

        public string MasterAskSlaveToReportSlaveID
        {
            get
            {
                // The code here is hexadecimal, so "11" means 0x11 = 17, not eleven.
                string result = "11(HEX) :Report Slave ID";
                return result;
            }
        }

        public string WriteCoil
        {
            get
            {
                string result = "05(HEX) :Write Single Coil";
                return result;
            }
        }

        public string WriteRegister
        {
            get
            {
                string result = "06(HEX) :Write Single Register";
                return result;
            }
        }

        public string WriteMultiCoil
        {
            get
            {
                // 0F(HEX) is 15 in decimal. Keep two uppercase digits so it lines up with the
                // other codes.
                string result = "0F(HEX) :Write Multiple Coils";
                return result;
            }
        }

        public string WriteMultiRegister
        {
            get
            {
                // 10(HEX) is 16 in decimal, and 07, 08 and 11 are not in numeric order either. The
                // order of these members does not follow the code values.
                string result = "10(HEX) :Write Multiple Registers";
                return result;
            }
        }

        public string ResetCommLinkRoute
        {
            get
            {
                string result = "Not Yet Available";
                return result;
            }
        }

        public string None
        {
            get
            {
                string result = "No Such Type";
                return result;
            }
        }

        public string IllegalFunction
        {
            get
            {
                string result = "Illegal Function";
                return result;
            }
        }

        public string AddressOverrange
        {
            get
            {
                string result = "Illegal Data Address";
                return result;
            }
        }

        public string ReadLengthOverrange
        {
            get
            {
                string result = "Read Length Out Of Range";
                return result;
            }
        }

        public string ReadWriteException
        {
            get
            {
                string result = "Illegal Data Value";
                return result;
            }
        }

        public string Acknowledgement
        {
            get
            {
                string result = "Acknowledge";
                return result;
            }
        }

        public string SlaveIsBusy
        {
            get
            {
                string result = "Slave Device Busy";
                return result;
            }
        }

        public string StoraryParityError
        {
            get
            {
                string result = "Memory Parity Error";
                return result;
            }
        }

        public string NotAvailableGatewayPath
        {
            get
            {
                string result = "Gateway Path Unavailable";
                return result;
            }
        }

        /// <summary>
        /// The public parameterless constructor lets the class be created without arguments where
        /// it is chosen as the IModbusInfo.
        /// </summary>
        public English()
        {
        }

        public string NotResponseFromGatewayStation
        {
            get
            {
                string result = "Gateway Target Device Failed To Respond";
                return result;
            }
        }
    }
}
