using System;
using System.Runtime.CompilerServices;

namespace Converter
{
    #region 数据转换枚举定义
    /// <summary>
    /// 字节顺序， A 为高字节， D 为低字节
    /// </summary>
    public enum BytesFormat
    {
        /// <summary>
        /// ABCD
        /// </summary>
        ABCD = 0,

        /// <summary>
        /// BADC
        /// </summary>
        BADC,

        /// <summary>
        /// CDAB
        /// </summary>
        CDAB,

        /// <summary>
        /// DCBA
        /// </summary>
        DCBA,

        /// <summary>
        /// 本机字节顺序（BitConverter 的顺序），不重排
        /// </summary>
        Arduino,

        /// <summary>
        /// 小端，即 BitConverter 在小端主机上的顺序，不重排
        /// </summary>
        LittleEndian,
    }

    /// <summary>
    /// 正常占用的字节数
    /// </summary>
    public enum ByteCount : byte
    {
        /// <summary>
        /// Short and UShort share 2, and the 4- and 8-byte names also share values. Enum.GetName or
        /// ToString on such a value may return any name in its group, so never round-trip a type
        /// through this enum.
        /// </summary>
        Byte = 1,
        Short = 2,
        UShort = 2,
        Int = 4,
        UInt = 4,
        Float = 4,
        Double = 8,
        Long = 8,
        ULong = 8,
    }

    /// <summary>
    /// 正常占用的字符串长度
    /// </summary>
    public enum HexStringCount : byte
    {
        /// <summary>
        /// Two hex characters per byte, so each value is twice its ByteCount. For example, Int
        /// gives 4 bytes and 8 characters.
        /// </summary>
        SByte = 2,
        Byte = 2,
        Short = 4,
        UShort = 4,
        Int = 8,
        UInt = 8,
        Float = 8,
        Double = 16,
        Long = 16,
        ULong = 16,
    }
    #endregion
}
