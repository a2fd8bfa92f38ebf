namespace ShineBus.Model
{
    /// <summary>
    /// One row of a register map file (Config/ModbusBDCRTUModel.txt, Config/OutgridPara.xlsx):
    /// which group (Funtion) and reading (Name) it is, the register it starts at, how many
    /// registers it takes (Count), how to decode them (Type, a ReadType name) and by what divisor
    /// (Ratio), the name of the property or label it fills (PraName) and its unit. The property
    /// names are the file's column names.
    /// </summary>
    public class BDC
    {
        public string Funtion { get; set; }
        public string Name { get; set; }
        public string StartAddress { get; set; }
        public double Ratio { get; set; }
        public string Type { get; set; }
        public int Count { get; set; }
        public string PraName { get; set; }
        public string Unit { get; set; }
    }
}
