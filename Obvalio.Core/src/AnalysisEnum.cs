namespace Obvalio.Core
{
    /// <summary>
    /// 数据读取类型
    /// </summary>
    public enum ReadType
    {
        /// <summary>
        /// 读寄存器里的值的低8位
        /// </summary>
        ReadL8,

        /// <summary>
        /// 读寄存器里的值
        /// </summary>
        Read16,

        /// <summary>
        /// 读寄存器里的值,乘10
        /// </summary>
        ReadFoalt,
        /// <summary>
        /// 读寄存器里的某一位
        /// </summary>
        ReadBit,

        /// <summary>
        /// 读寄存器里的值,除1000.0
        /// </summary>
        Read1000,

        /// <summary>
        /// 读取数据后先设置寄存器的某些位再逆设置
        /// </summary>
        MUltiple,

        /// <summary>
        /// 上电复位
        /// </summary>
        SetElectric,

        /// <summary>
        /// 字符串写入
        /// </summary>
        SetString,

        /// <summary>
        /// Members below carry implicit values from 8 upward, so inserting or reordering members
        /// shifts every later code.
        /// </summary>
        None,
        Read32,
        ReadH8,
        ReadL5,
        Read8,
        ReadH4,
        ReadSingleByte,
        ReadL4,
        Read16LH,
        // The names ShineBus decodes by and parses from its config files (Marker, BDC.Type,
        // DataFaultCode), appended so the values above stay: Downloader's read and write kinds,
        // Param2's default, then those of UC_BDCInfo, UC_SYNInfo, UC_FaultRecord and
        // UC_UpdateProcess; UC_Para's at the end.
        AO0L,
        AO0H,
        AO0,
        AO,
        READ1000,
        ELECTRICAL_ENERGY,
        AO2,
        READ16,
        TIME,
        HoldReg,
        gethigh10low22,
        readResolveBite,
        getHigh,
        getLow,
        readResolveA02,
        readResolveA,
        getHigh4,
        getLow5,
        getLow4,
        readResolve1000,
        readElectricalEnergy,
        readStr,
        read16HL,
        UINT32_To_High,
        UINT16_To_High,
        UINT16_To_Bite_Index,
        High_UINT8_To_UINT16,
        Low_UINT8_UINT16,
        UINT16,
        INT16,
        High4_To_UINT16,
        Low5_UINT8,
        Low4_To_UINT16,
        Divide1000,
        Ele_Fome,
        Six_UINT8,
        UINT16_To_H_L,
        ReadNOItem,
        ReadInt_2,
        ReadBits,
        ReadChar,
        ReadTime,
        // UC_Para decodes its register blocks by the names on the left, Downloader reads and writes
        // single registers by those on the right with the same decoders, and UC_SequenceRunState
        // writes bits as ReadBit: one kind, one value, so a parameter's Marker serves all three.
        // UC_UpdateProcess reads its progress register as Secrecy: the plain value over the ratio.
        Secrecy = AO,
        DO = ReadBit,
        Bite = ReadBit,
        A02L = AO0L,
        A02 = AO0,
        A = AO,
        Thousand = READ1000,
        ElectricalEnergy = ELECTRICAL_ENERGY,
    }

    public enum WriteMode
    {
        /// <summary>
        /// The values are decimal: 5, 6, 15 and 16 are the Modbus write coil, write register, write
        /// multiple coils and write multiple registers function codes.
        /// </summary>
        Write01 = 05,
        Write03 = 6,
        Write01s = 15,
        Write03s = 16,
    }
}
