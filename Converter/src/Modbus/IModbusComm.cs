/*
 * Declares what a Modbus master connection offers its callers: a link-state flag, byte-order
 * settings for each function, diagnostics, and typed reads and writes for coils, discrete inputs,
 * input registers and holding registers. Every call takes the slave's device address and a 16-bit
 * start address, and reports success only as a bool. Read results come back through ref parameters
 * rather than return values. Each read and write type comes as a pair: a single-value overload and
 * one that works on an array. No connect method is declared, so opening the link is left to the
 * implementing type.
 */
using System;

namespace Converter.Modbus
{
    public interface IModbusComm
    {
        /// <summary>
        /// Lets a caller check the link before issuing requests, since none of the read or write
        /// methods return anything but a bool.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// BytesFormat letters name byte positions, with A as the high byte. For example,
        /// 0x11223344 has A=0x11 and D=0x44, and under CDAB its bytes run 33 44 11 22. Arduino and
        /// LittleEndian keep the BitConverter order unchanged.
        /// </summary>
        BytesFormat ParaBytesFormat { get; set; }             // 数值字投的字节次序规则         
        /// <summary>
        /// Each function has its own order property, so the read and write paths of one device can
        /// be configured to differ.
        /// </summary>
        BytesFormat WriteCoilBytesFormat { get; set; }        // 写强制线圈的字节次序规则      
        BytesFormat WriteKeepRegisterBytesFormat { get; set; } // 写保持寄存器的字节次序规则  
        BytesFormat ReadInputRegisterBytesFormat { get; set; } // 读输入寄存器的字节次序规则 
        BytesFormat ReadKeepRegisterBytesFormat { get; set; }  // 读保持寄存器的字节次序规则 
        BytesFormat ReadCoilBytesFormat { get; set; }          // 读线圈寄存器的字节次序规则   
        BytesFormat ReadInputIOBytesFormat { get; set; }   // 读输入线圈寄存器的字节次序规则

        #region 常用方法
        /// <summary>
        /// Declared directly instead of being inherited from IDisposable, so a using statement on
        /// an IModbusComm reference will not compile; callers must call Dispose themselves.
        /// </summary>
        void Dispose();
        string GetInfo();
        /// <summary>
        /// In standard Modbus, an exception reply repeats the function code with its high bit set
        /// and is followed by one exception byte. For example, 0x83 0x02 answers a holding-register
        /// read whose address is out of range, which ModbusErrCode names AddressOverrange.
        /// </summary>
        string AnalysisErrorCode(byte[] MsgWithErrorCode);
        #endregion      

        #region 读输入线圈（0x02）/读强制线圈（0x01）
        // 读位变量
        bool ReadCoilBit(byte DeviceAddress, UInt16 BeginAddress, ref bool Value);
        /// <summary>
        /// Value is passed by ref, so the implementation may allocate or replace the caller's array
        /// instead of filling the one passed in.
        /// </summary>
        bool ReadCoilBit(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref bool[] Value);
        /// <summary>
        /// Same shape as ReadCoilBit, but against discrete inputs. This table has no write
        /// counterpart anywhere in the interface.
        /// </summary>
        bool ReadInputBit(byte DeviceAddress, UInt16 BeginAddress, ref bool Value);
        bool ReadInputBit(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref bool[] Value);

        // 读Byte变量
        bool ReadCoilByte(byte DeviceAddress, UInt16 BeginAddress, ref byte Value);
        /// <summary>
        /// These Byte and Word overloads sit in the coil-read region, so they return coil states in
        /// integer form rather than register contents. In standard Modbus a coil reply packs eight
        /// coils per byte, with the lowest address in the least significant bit.
        /// </summary>
        bool ReadCoilByte(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref byte[] Value);
        /// <summary>
        /// The sbyte forms differ only in element type, which decides whether a set top bit reads
        /// back as negative.
        /// </summary>
        bool ReadCoilByte(byte DeviceAddress, UInt16 BeginAddress, ref sbyte Value);
        bool ReadCoilByte(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref sbyte[] Value);

        bool ReadInputByte(byte DeviceAddress, UInt16 BeginAddress, ref byte Value);
        bool ReadInputByte(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref byte[] Value);
        bool ReadInputByte(byte DeviceAddress, UInt16 BeginAddress, ref sbyte Value);
        bool ReadInputByte(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref sbyte[] Value);

        // 读Word变量
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, ref short Value);
        /// <summary>
        /// Despite the name, "Word" covers 16-, 32- and 64-bit element types. Because ref
        /// parameters allow no implicit conversion, the declared type of the caller's variable
        /// alone picks the overload: an int variable binds to the int form, and a short variable
        /// never will.
        /// </summary>
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref short[] Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, ref UInt16 Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt16[] Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, ref int Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref int[] Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, ref UInt32 Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt32[] Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, ref Int64 Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref Int64[] Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, ref UInt64 Value);
        bool ReadCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt64[] Value);

        /// <summary>
        /// Mirrors the ReadCoilWord set against discrete inputs. ReadInputIOBytesFormat is the
        /// order property named for this table.
        /// </summary>
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, ref short Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref short[] Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, ref UInt16 Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt16[] Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, ref int Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref int[] Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, ref UInt32 Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt32[] Value);        
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, ref Int64 Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref Int64[] Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, ref UInt64 Value);
        bool ReadInputWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt64[] Value);
        #endregion

        #region 读输入寄存器（0x04）/读保存寄存器（0x03）
        /// <summary>
        /// Register reads add float and double forms, which the coil reads lack. In standard Modbus
        /// each register holds 16 bits, so a float spans two registers and a double spans four. The
        /// order between those registers is what ReadInputRegisterBytesFormat selects.
        /// </summary>
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, ref short Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref short[] Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, ref UInt16 Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt16[] Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, ref int Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref int[] Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, ref UInt32 Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt32[] Value);
        /// <summary>
        /// For example, 1.0f is 0x3F800000. Under ABCD the two registers carry 0x3F80 then 0x0000;
        /// under CDAB they carry 0x0000 then 0x3F80.
        /// </summary>
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, ref float Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref float[] Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, ref double Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref double[] Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, ref Int64 Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref Int64[] Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, ref UInt64 Value);
        bool ReadInputRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt64[] Value);
        #endregion

        #region 读保存寄存器（0x03）/读保存寄存器（0x03）
        /// <summary>
        /// Same overload set as ReadInputRegister but against holding registers. This is the only
        /// register table the interface can also write, through WriteKeepRegister.
        /// </summary>
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, ref short Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref short[] Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, ref UInt16 Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt16[] Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, ref int Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref int[] Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, ref UInt32 Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt32[] Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, ref float Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref float[] Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, ref double Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref double[] Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, ref Int64 Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref Int64[] Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, ref UInt64 Value);
        bool ReadKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 ReadDataLength, ref UInt64[] Value);
        #endregion

        #region 写强制线圈（0x05/0x0F）
        /// <summary>
        /// The region heading pairs single writes with 0x05 and multiple writes with 0x0F. For
        /// 0x05, standard Modbus sends 0xFF00 for on and 0x0000 for off.
        /// </summary>
        bool WriteCoilBit(byte DeviceAddress, UInt16 BeginAddress, Boolean IsOn);
        bool WriteCoilBit(byte DeviceAddress, UInt16 BeginAddress, Boolean[] SetValue);
        /// <summary>
        /// Like the coil reads, the coil writes offer only integer element types, with no float or
        /// double forms. WriteCoilBytesFormat is the order property named for them.
        /// </summary>
        bool WriteCoilByte(byte DeviceAddress, UInt16 BeginAddress, byte SetValue);
        bool WriteCoilByte(byte DeviceAddress, UInt16 BeginAddress, byte[] SetValue);
        bool WriteCoilByte(byte DeviceAddress, UInt16 BeginAddress, sbyte SetValue);
        bool WriteCoilByte(byte DeviceAddress, UInt16 BeginAddress, sbyte[] SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, short SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, short[] SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt16 SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt16[] SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, int SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, int[] SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt32 SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt32[] SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, Int64 SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, Int64[] SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt64 SetValue);
        bool WriteCoilWord(byte DeviceAddress, UInt16 BeginAddress, UInt64[] SetValue);
        #endregion

        #region 写保存寄存器（0x06/0x10）
        /// <summary>
        /// The region heading pairs these with function 0x06 for one register and 0x10 for several.
        /// Because a register holds 16 bits, only the short and UInt16 forms fit in a single
        /// register.
        /// </summary>
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, short SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, short[] SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16 SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt16[] SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, int SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, int[] SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt32 SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt32[] SetValue);
        /// <summary>
        /// Holding registers have separate write and read order properties,
        /// WriteKeepRegisterBytesFormat and ReadKeepRegisterBytesFormat, so the order for each
        /// direction is set on its own.
        /// </summary>
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, float SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, float[] SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, double SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, double[] SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, Int64 SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, Int64[] SetValue);
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt64 SetValue);
        /// <summary>
        /// In standard Modbus a single 0x10 request carries at most 123 registers. At four
        /// registers each, that is 30 UInt64 values.
        /// </summary>
        bool WriteKeepRegister(byte DeviceAddress, UInt16 BeginAddress, UInt64[] SetValue);
        #endregion
    }
}
