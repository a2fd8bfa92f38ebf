namespace Obvalio.Core
{
    /// <summary>
    /// The values 0 to 3 are set explicitly, so reordering these lines does not change them.
    /// Changing a number does change what any stored or transmitted group value means.
    /// </summary>
    public enum ParaType
    {
        安规参数=0,
        系统参数=1,
        控制参数=2,
        其他参数=3,
        // The names 007's UC_Para switches on, for the same four groups.
        Para_SafetyCircular = 安规参数,
        Para_SystemParameters = 系统参数,
        Para_ControlParameters = 控制参数,
        Para_OtherParameters = 其他参数,
    }

    /// <summary>
    /// The values start at 1, so default(ReadMode), which is 0, is not one of the named members.
    /// </summary>
    public enum ReadMode
    {
        Read01 = 1,
        Read02 = 2,
        Read03 = 3,
        Read04 = 4
    }
}
