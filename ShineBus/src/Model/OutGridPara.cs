/*
 * Groups firmware, status, grid and generator readings as public string fields, each starting as
 * an empty string. It has no behavior, so callers fill and read the fields directly. Because they
 * are fields rather than properties, code that reflects over properties only does not see them.
 */
namespace ShineBus.Model
{
    public class OutGridPara
    {
        public string uwFirmwareCode = "";
        public string ubFirmwareVersion = "";

        public string FirmwareVersion = "";

        public string bBoxDataUploadFlag = "";

        public string uwSerialNum = "";
        public string bBoxConnectFlag = "";
        public string ubBypassStatus = "";
        public string ubWorkMode = "";
        public string ubFanStatus = "";
        public string uwErrorCode = "";
        public string uwWarnCode = "";
        public string bNtcTemp = "";
        public string uwGridVolt = "";
        public string uwGridVoltS = "";
        public string uwGridVoltT = "";
        public string uwGridCurr = "";
        public string dGridWatt = "";
        public string uwGridFreq = "";

        public string uwGridFreqS = "";
        public string uwGenVolt = "";
        public string uwGenCurr = "";
        public string DGenWatt = "";
        public string uwGenFreq = "";
    }
}
