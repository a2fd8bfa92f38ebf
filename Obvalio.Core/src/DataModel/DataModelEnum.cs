namespace Obvalio.Core.DataModel
{
    /// <summary>
    /// 数据解析类型
    /// </summary>
    public enum AnalyseType
    {
        /// <summary>
        /// Implicit values 0, 1 and 2 follow declaration order.
        /// </summary>
        单字节,
        高低位,
        浮点,
        /// <summary>
        /// The names CommunicationDialogue decodes by: one byte in decimal, a high/low byte pair
        /// times Multiple, four bytes as a float.
        /// </summary>
        Decimal = 单字节,
        Double = 高低位,
        // The names 004's UC_CommunicationLog uses for the same three kinds.
        String = 单字节,
        Byte = 高低位,
        Float = 浮点,
    }

    /// <summary>
    /// 控件类型
    /// </summary>
    public enum CtrlType
    {
        /// <summary>
        /// None is 0, the default value of an unset field.
        /// </summary>
        None,
        SwitchLabel,
        CheckBox,
        Label,
        Num,
        ComboBox,
        Button,
        Textbox,
        DateTimePicker,
        // The names 004's HelperUCBinding and UIComp use: two table rows, a switch, a combo box,
        // a text box, and a text box whose value is range-checked.
        RTTable,
        PLTable,
        ChkBox = SwitchLabel,
        Cobox = ComboBox,
        Txt = Textbox,
        TxtV = Num,
        // The names 007's models use: a text display, a text box, and a dry-contact setting.
        Text,
        Dry1Tag1Data,
        TextBox = Textbox,
    }

    /// <summary>
    /// 模块类型
    /// </summary>
    public enum ModulesType
    {
        /// <summary>
        /// None is 0, so an uninitialised module type reads as None.
        /// </summary>
        None,
        N6500,
        N6300,
        N3608,
        N2207,
        N2208,
        NDebug,
        // Modes 004 names: the minute-data instrument and data processing without an instrument.
        Minute,
        DataProcess,
    }

    /// <summary>
    /// 数据查询方式
    /// </summary>
    public enum SelecteDateMode
    {
        /// <summary>
        /// HistoryData is 0 and the default; the averages follow in order.
        /// </summary>
        HistoryData,
        YearAvg,
        MonthedAvg,
        DateAvg,
    }
}
