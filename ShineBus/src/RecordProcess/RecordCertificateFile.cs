using ShineBus.Model;
using System;
using System.Threading;

namespace ShineBus.RecordProcess.RecordCertificateFile
{
    /// <summary>
    /// The frames of a certificate (.pem): commands 01 length, 02 CRC, 03 erase, 04 flash frame,
    /// 05 check, 06 end, 07 handshake, 08 baud.
    /// </summary>
    class RecordCertificateFileSend : ClassSendAbstract
    {
        public override ClassProviderAbstract SendParament(Common.RecordFileType recordFileType)
        {
            return new RecordFrameProvider(0x07, 0x01, 0x02, 0x03, 0x04, 0x06, 0x05, 0x08);
        }
    }

    /// <summary>
    /// An upload answer (nine bytes, function 0x17) into the request's model: Name the function
    /// in hex ("17"), Content the frame in hex, ByteContent the frame; then it is handed to
    /// Common.OnCMDEvent and the sender waiting for it is released.
    /// </summary>
    class RecordCertificateFileResolve : ClassResolveAbstract
    {
        public override void Resolve(byte[] recbyte, SenderModel sender, AutoResetEvent senderResetEvent)
        {
            sender.Name = recbyte[1].ToString("X2");
            sender.Content = BitConverter.ToString(recbyte).Replace("-", "");
            sender.ByteContent = recbyte;
            Common.OnCMDEvent?.Invoke(sender);
            senderResetEvent?.Set();
        }
    }
}
