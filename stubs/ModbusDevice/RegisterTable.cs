// Part of the ModbusDevice stand-in: the device's memory, the four Modbus areas. Only the
// addresses named in the register file exist. One line an entry, '#' starts a comment:
//   <area> <start address> <value> <value> ...
// area: coils, inputs (bit areas: each value is a run of 0/1, one bit a character, first bit at
// the start address) or input_registers, holding_registers (each value a 16-bit number, decimal
// or 0x hex). "value*n" repeats a value n times. fault_registers: the registers function 0x39 reads
// (007's fault records), 16-bit numbers as holding_registers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ModbusDevice
{
    public class RegisterTable
    {
        public readonly Dictionary<ushort, bool> Coils = new Dictionary<ushort, bool>();
        public readonly Dictionary<ushort, bool> Inputs = new Dictionary<ushort, bool>();
        public readonly Dictionary<ushort, ushort> InputRegisters = new Dictionary<ushort, ushort>();
        public readonly Dictionary<ushort, ushort> HoldingRegisters = new Dictionary<ushort, ushort>();
        public readonly Dictionary<ushort, ushort> FaultRegisters = new Dictionary<ushort, ushort>();

        public static RegisterTable Load(string path)
        {
            var table = new RegisterTable();
            foreach (string raw in File.ReadAllLines(path))
            {
                string[] fields = raw.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 2)
                    continue;
                int address = ParseNumber(fields[1]);
                var values = fields.Skip(2).SelectMany(Expand);
                switch (fields[0])
                {
                    case "coils": SetBits(table.Coils, address, values); break;
                    case "inputs": SetBits(table.Inputs, address, values); break;
                    case "input_registers": SetRegisters(table.InputRegisters, address, values); break;
                    case "holding_registers": SetRegisters(table.HoldingRegisters, address, values); break;
                    case "fault_registers": SetRegisters(table.FaultRegisters, address, values); break;
                    default: throw new FormatException("unknown area: " + fields[0]);
                }
            }
            return table;
        }

        private static IEnumerable<string> Expand(string value)
        {
            string[] parts = value.Split('*');
            return Enumerable.Repeat(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 1);
        }

        private static void SetBits(Dictionary<ushort, bool> area, int address, IEnumerable<string> values)
        {
            foreach (char bit in values.SelectMany(v => v))
                area[(ushort)address++] = bit == '1';
        }

        private static void SetRegisters(Dictionary<ushort, ushort> area, int address, IEnumerable<string> values)
        {
            foreach (string value in values)
                area[(ushort)address++] = (ushort)ParseNumber(value);
        }

        private static int ParseNumber(string text)
        {
            return text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? int.Parse(text.Substring(2), NumberStyles.HexNumber)
                : int.Parse(text);
        }
    }
}
