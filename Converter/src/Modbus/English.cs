/*
 * Supplies fixed English display text for Modbus function codes and exception responses through
 * the IModbusInfo members. Every getter returns a constant literal, so the class holds no state
 * and all instances behave alike.
 */
using System;

namespace Converter.Modbus
{
    /// <summary>
    /// English-language IModbusInfo implementation; each property returns the same string on every
    /// call.
    /// </summary>
    public class English : IModbusInfo
    {
        /// <summary>
        /// Function-code labels share the form "NN(HEX) :Name", where NN is the code in
        /// hexadecimal, for example 0F is 15 decimal.
        /// </summary>
        public string ReadCoil
        {
            get
            {
                return "01(HEX) :Read Coil";
            }
        }

        public string ReadInputSignal
        {
            get
            {
                return "02(HEX) :Read Input Status";
            }
        }

        public string ReadRegister
        {
            get
            {
                return "03(HEX) :Read Holding Registers";
            }
        }

        public string ReadInputRegister
        {
            get
            {
                return "04(HEX) :Read Input Registers";
            }
        }

        public string ReadErrorStatus
        {
            get
            {
                return "07(HEX) :Read Exception Status";
            }
        }

        public string SendBackCheckToSlave
        {
            get
            {
                return "08(HEX) :Loopback Test";
            }
        }

        /// <summary>
        /// The code here is 11 hexadecimal, which is 17 decimal, not eleven.
        /// </summary>
        public string MasterAskSlaveToReportSlaveID
        {
            get
            {
                return "11(HEX) :Report Slave ID";
            }
        }

        public string WriteCoil
        {
            get
            {
                return "05(HEX) :Write Single Coil";
            }
        }

        public string WriteRegister
        {
            get
            {
                return "06(HEX) :Write Single Register";
            }
        }

        public string WriteMultiCoil
        {
            get
            {
                return "0F(HEX) :Write Multiple Coils";
            }
        }

        public string WriteMultiRegister
        {
            get
            {
                return "10(HEX) :Write Multiple Registers";
            }
        }

        /// <summary>
        /// Unlike the other function entries, this label carries no hex code prefix.
        /// </summary>
        public string ResetCommLinkRoute
        {
            get
            {
                return "Not Yet Available";
            }
        }

        /// <summary>
        /// Returns generic text rather than a code-prefixed label.
        /// </summary>
        public string None
        {
            get
            {
                return "No Such Type";
            }
        }

        /// <summary>
        /// Exception labels carry no code prefix and use the standard Modbus exception names, such
        /// as Illegal Function for exception code 01.
        /// </summary>
        public string IllegalFunction
        {
            get
            {
                return "Illegal Function";
            }
        }

        public string AddressOverrange
        {
            get
            {
                return "Illegal Data Address";
            }
        }

        public string ReadLengthOverrange
        {
            get
            {
                return "Read Length Out Of Range";
            }
        }

        /// <summary>
        /// Returns the standard Illegal Data Value text, whatever the property name suggests.
        /// </summary>
        public string ReadWriteException
        {
            get
            {
                return "Illegal Data Value";
            }
        }

        public string Acknowledgement
        {
            get
            {
                return "Acknowledge";
            }
        }

        public string SlaveIsBusy
        {
            get
            {
                return "Slave Device Busy";
            }
        }

        public string StoraryParityError
        {
            get
            {
                return "Memory Parity Error";
            }
        }

        /// <summary>
        /// This text and the gateway-failure text below match the standard Modbus exception codes
        /// 0A and 0B.
        /// </summary>
        public string NotAvailableGatewayPath
        {
            get
            {
                return "Gateway Path Unavailable";
            }
        }

        /// <summary>
        /// The constructor has an empty body because all text lives in the getters.
        /// </summary>
        public English()
        {
        }

        public string NotResponseFromGatewayStation
        {
            get
            {
                return "Gateway Target Device Failed To Respond";
            }
        }
    }
}
