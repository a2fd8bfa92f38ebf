namespace ShineBus.RecordProcess.RecordFile
{
    /// <summary>
    /// The frames of a program file (.hex, .bin): commands 01 handshake, 02 length, 03 CRC,
    /// 04 erase, 05 flash frame, 06 end, 07 check, 08 baud.
    /// </summary>
    class RecordFileSend : ClassSendAbstract
    {
        public override ClassProviderAbstract SendParament(Common.RecordFileType recordFileType)
        {
            return new RecordFrameProvider(0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08);
        }
    }
}

namespace ShineBus.RecordProcess.BrilerelServiceSerialPort.N3000SamplingTubeText
{
    /// <summary>
    /// A program file's answers are read as a certificate's are.
    /// </summary>
    class RecordFileResolve : RecordCertificateFile.RecordCertificateFileResolve
    {
    }
}
