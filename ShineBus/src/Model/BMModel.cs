namespace ShineBus.Model
{
    /// <summary>
    /// BM的model: one battery module's readings as shown, kept as fields so the view models set
    /// them by ref (PMModelcs is the PM's).
    /// </summary>
    public class BMModel
    {
        public string BMSoftVersion = "";
        public string BMVersion = "";
        public string BMSequence = "";
        public string BMSoftSequence = "";
        public string BCUSequence = "";
        public string BDCVolt = "";
        public string BDCElectric = "";
        public string BMMode = "";
        public string SOC = "";
        public string SOH = "";
        public string InLPower = "";
        public string TotalInLVoltage = "";
        public string HighUniteVolt = "";
        public string LowUniteVolt = "";
        public string HighLChargeElectic = "";
        public string Hightemp = "";
        public string HighInChargeElectic = "";
        public string ErrorNum = "";
        public string LowTemp = "";
        public string BalanceStatus = "";
        public string AvalibleCapacity = "";
        public string ID = "";
        public string RealSOC = "";
        public string DerateMode = "";
    }
}
