// Example: ModbusComm's Modbus-RTU master writes and reads two holding registers and a coil
// of slave 1 and prints them. The README shows how to run it against the ModbusDevice stand-in.
// Usage: mono ModbusExample.exe <serial port>
using System;
using Converter;
using ModbusComm;

public static class Program
{
    public static int Main(string[] args)
    {
        var master = new CModbusRTU(args[0]);
        // The device keeps each register high byte first, which Converter names DCBA.
        master.WriteKeepRegisterBytesFormat = master.ReadKeepRegisterBytesFormat = BytesFormat.DCBA;
        ushort[] registers = null;
        bool coil = false;
        bool ok = master.Open()
            && master.WriteKeepRegister(1, 0, new ushort[] { 1234, 5678 }) && master.ReadKeepRegister(1, 0, 2, ref registers)
            && master.WriteCoilBit(1, 0, true) && master.ReadCoilBit(1, 0, ref coil);
        Console.WriteLine(ok ? "holding registers 0-1: " + string.Join(", ", registers) + "; coil 0: " + coil : "failed " + master.GetInfo());
        master.Dispose();
        return ok ? 0 : 1;
    }
}
