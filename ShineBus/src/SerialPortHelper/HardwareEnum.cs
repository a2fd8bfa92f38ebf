namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// The WMI classes HardwareInfo can list; each name is the class queried ("select * from
    /// Win32_SerialPort").
    /// </summary>
    public enum HardwareEnum
    {
        Win32_SerialPort,
        Win32_PnPEntity,
    }
}
