namespace Obvalio.Core
{
    /// <summary>
    /// 安规参数: one "ParaName=..,Addr=..,Ratio=..,Unit=..,Visible=.." line of the parameter ini.
    /// </summary>
    public class SafetyParaModel
    {
        public string ParaName { get; set; }
        public short Addr { get; set; }
        public string Value { get; set; }
        public double Ratio { get; set; }
        public string Unit { get; set; }
        public bool Visible { get; set; }
    }
}
