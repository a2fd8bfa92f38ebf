/*
 * Abstract frame builders and two factories that turn a Common.RecordFileType into a concrete
 * resolver or sender. A caller gets a ClassSendAbstract from ClassSend and asks it for a
 * ClassProviderAbstract, whose methods build command frames. Received bytes go to the
 * ClassResolveAbstract that ClassResolve returns for the same type. Both factories return null for
 * any type other than the two they switch on, so callers must check the result before using it.
 */
using System.Collections.Generic;
using ShineBus.Model;

namespace ShineBus.RecordProcess

{
    /// <summary>
    /// Each builder takes the device address as a string and returns the bytes to write. UFlash
    /// alone returns a list of byte arrays rather than a single frame.
    /// </summary>
    abstract class ClassProviderAbstract
    {
        /// <summary>
        /// 握手        
        /// </summary>
        /// <param name="add">地址</param>
        /// <returns></returns>
        public abstract byte[] SHex(string add);
        /// <summary>
        /// 握手
        /// </summary>
        /// <param name="add">地址</param>
        /// <returns></returns>
        public abstract byte[] SBin(string add);

        /// <summary>
        /// 指定下载文件的例数（每例128字节）。
        /// </summary>
        /// <param name="add">地址</param>
        /// <param name="L">文件总例数</param>
        /// <returns></returns>
        public abstract byte[] L(string add, string L);
        /// <summary>
        /// 文件检查
        /// </summary>
        /// <param name="add"></param>
        /// <param name="CRC"></param>
        /// <returns></returns>
        public abstract byte[] CRCCheck(string add, string CRC);
        /// <summary>
        /// 擦除Flash
        /// </summary>
        /// <param name="add"></param>
        /// <returns></returns>
        public abstract byte[] FEraser(string add);
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="add">地址</param>
        /// <param name="fileData">文件数据</param>
        /// <param name="fileLength">文件长度</param>
        /// <param name="readFile">读文件</param>
        /// <returns></returns>
        public abstract List<byte[]> UFlash(string add, byte[] fileData, string fileLength, bool readFile);
        //Update
        public abstract byte[] W(string add, byte[] fileData);
        public abstract byte[] S(string add);
        /// <summary>
        /// The baud rate is passed as a string, like the other numeric arguments of these builders.
        /// </summary>
        public abstract byte[] ResetBuad(string add, string Buad);
    }

    /// <summary>
    /// Builds a new resolver instance on every call and caches nothing, so two calls give two
    /// separate objects.
    /// </summary>
    class ClassResolve
    {
        /// <summary>
        /// 获取解析方法
        /// </summary>
        /// <param name="serialPortDevieceType">设备类型</param>
        /// <returns></returns>
        internal ClassResolveAbstract GetClassResolveAbstract(Common.RecordFileType serialPortDevieceType)
        {
            ClassResolveAbstract clsA = null;
            switch (serialPortDevieceType)
            {
                case Common.RecordFileType.RecordCertificateFile:
                    clsA = new RecordCertificateFile.RecordCertificateFileResolve();
                    break;
                case Common.RecordFileType.RecordFile:
                    clsA = new BrilerelServiceSerialPort.N3000SamplingTubeText.RecordFileResolve();
                    break;
                // Any other enum value falls through to here, clsA stays null, and the method
                // returns null.
                default:
                    break;
            }
            return clsA;
        }
    }
    /// <summary>
    /// Implementations get the received bytes together with the SenderModel of the outgoing frame.
    /// The AutoResetEvent lets them release a thread that is blocked waiting on it.
    /// </summary>
    abstract class ClassResolveAbstract
    {
        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="recbyte">收到的数据</param>
        /// <param name="sender">发送的数据</param>
        /// <param name="senderResetEvent">等待句柄</param>
        public abstract void Resolve(byte[] recbyte, SenderModel sender, System.Threading.AutoResetEvent senderResetEvent);
    }

    /// <summary>
    /// Same pattern as ClassResolve with the cases in the opposite order. Order has no effect in a
    /// switch.
    /// </summary>
    class ClassSend
    {
        /// <summary>
        /// 获取发送类
        /// </summary>
        /// <param name="recordFileType">发送类型</param>
        /// <returns></returns>
        internal ClassSendAbstract GetClassSendAbstract(Common.RecordFileType recordFileType)
        {
            ClassSendAbstract clsA = null;
            switch (recordFileType)
            {
                case Common.RecordFileType.RecordFile:
                    clsA = new RecordFile.RecordFileSend();
                    break;
                case Common.RecordFileType.RecordCertificateFile:
                    clsA = new RecordCertificateFile.RecordCertificateFileSend();
                    break;
                // Unmatched types leave clsA null, and null is returned to the caller.
                default:
                    break;
            }
            return clsA;
        }
    }
    abstract class ClassSendAbstract
    {
        /// <summary>
        /// Returns the frame builder for the given type. The type is passed again here even though
        /// the factory has already chosen on it.
        /// </summary>
        public abstract ClassProviderAbstract SendParament(Common.RecordFileType recordFileType);
    }
}
