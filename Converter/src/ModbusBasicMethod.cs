/*
 * Defines the enumerations shared by the serial and Modbus code: baud-rate choices, socket and
 * link kinds, and Modbus function and exception codes. It also declares an interface with one text
 * property per code. The function and exception members carry the protocol's own byte values, so
 * they cast directly to and from frame bytes.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;

namespace Converter
{
    public enum eBaudRate
    {
        /// <summary>
        /// Zero is kept for a caller-chosen rate, and the other members count up from 1 in speed
        /// order. The member value is therefore a position, not the rate itself: Rate_9600 is 12.
        /// </summary>
        Rate_UserDefine = 0,
        Rate_75,
        Rate_110,
        Rate_134,
        Rate_150,
        Rate_300,
        Rate_600,
        Rate_1200,
        Rate_1800,
        Rate_2400,
        Rate_4800,
        Rate_7200,
        Rate_9600,
        Rate_14400,
        Rate_19200,
        Rate_38400,
        Rate_57600,
        Rate_115200,
        Rate_128000,
    }
}

namespace Converter.Modbus
{
    #region 服务器地址定义
    public enum SocketDefinition
    {
        TCP = 0,
        UDP = 1,
    }
    #endregion

    #region Modbus协议定义
    public enum ModbusCommType
    {
        Ascii=0,
        RTU,
        TCP,
        UDP,
        Socket,
    }

    /// <summary>
    /// Backed by byte so each value casts straight to a frame's function byte. The alias members
    /// repeat earlier values, so ToString on such a value may return either name.
    /// </summary>
    public enum ModbusFuncCode : byte
    {
        ReadCoil = 0x01,
        ReadInputSignal = 0x02,
        ReadRegister = 0x03,
        ReadInputRegister = 0x04,
        ReadErrorStatus = 0x07,
        SendBackCheckToSlave = 0x08,
        MasterAskSlaveToReportSlaveID = 0x11,
        WriteCoil = 0x05,
        WriteRegister = 0x06,
        WriteMultiCoil = 0x0F,
        WriteMultiRegister = 0x10,
        ResetCommLinkRoute = 0x13,

        // The same codes under the names that ModbusComm's CModbusRTU uses.
        Read_Coil_Status = ReadCoil,
        Read_Input_Status = ReadInputSignal,
        ReadInputIO = ReadInputSignal,
        ReadKeepRegister = ReadRegister,
        WriteKeepRegister = WriteRegister,
        WriteMulti8Coils = WriteMultiCoil,
        WriteMultiKeepRegister = WriteMultiRegister,
    }

    /// <summary>
    /// Codes 0x07 and 0x09 are not listed. Casting such a byte still succeeds and yields an unnamed
    /// value.
    /// </summary>
    public enum ModbusErrCode : byte
    {
        None = 0,
        IllegalFunction = 0x01,
        AddressOverrange = 0x02,
        ReadLengthOverrange = 0x03,
        ReadWriteException = 0x04,
        Acknowledgement = 0x05,
        SlaveIsBusy = 0x06,
        StoraryParityError = 0x08,
        NotAvailableGatewayPath = 0x0A,
        NotResponseFromGatewayStation =0x0B,
    }

    /// <summary>
    /// Each property matches one ModbusFuncCode or ModbusErrCode member by name.
    /// </summary>
    public interface IModbusInfo
    {
        string ReadCoil { get; }
        string ReadInputSignal { get; }
        string ReadRegister { get; }
        string ReadInputRegister { get; }
        string ReadErrorStatus { get; }
        string SendBackCheckToSlave { get; }
        string MasterAskSlaveToReportSlaveID { get; }
        string WriteCoil { get; }
        string WriteRegister { get; }
        string WriteMultiCoil { get; }
        string WriteMultiRegister { get; }
        string ResetCommLinkRoute { get; }

        string None { get; }
        string IllegalFunction { get; }
        string AddressOverrange { get; }
        string ReadLengthOverrange { get; }
        string ReadWriteException { get; }
        string Acknowledgement { get; }
        string SlaveIsBusy { get; }
        string StoraryParityError { get; }
        string NotAvailableGatewayPath { get; }
        string NotResponseFromGatewayStation { get; }
    }
    #endregion
}
