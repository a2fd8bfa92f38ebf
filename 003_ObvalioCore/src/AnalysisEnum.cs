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
