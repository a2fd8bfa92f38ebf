using Obvalio.Component.Cls;
using ShineBus.Model;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ShineBus.Common
{
    /// <summary>
    /// The shared state and file helpers the parameter and fault-record screens call by this
    /// name: the parameter list is CommonHelper's, the workbook is read by FileExport (NPOI).
    /// </summary>
    public static class HelperCommon
    {
        public static List<ParaInfo> ls_ParaInfo
        {
            get { return CommonHelper.ls_ParaInfo; }
        }

        /// <summary>
        /// The first sheet of an .xls or .xlsx file, its first row giving the column names.
        /// </summary>
        public static DataTable ReadFromExcel(string path)
        {
            return FileExport.ReadFromExcel(path)[0];
        }
    }

    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected polynomial 0xEDB88320) of a file, which the update sends
    /// for the device to check the file it received.
    /// </summary>
    public static class CRC32
    {
        private static readonly uint[] Table = CreateTable();

        private static uint[] CreateTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i;
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                table[i] = crc;
            }
            return table;
        }

        /// <summary>
        /// The CRC as hex digits, high digit first, without leading zeros.
        /// </summary>
        public static string GetFileCRC32(string path)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in File.ReadAllBytes(path))
                crc = Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (crc ^ 0xFFFFFFFF).ToString("X");
        }
    }

    public static class RichTextBoxExtensions
    {
        /// <summary>
        /// Appends the text in the colour and font at the end of the box, on a line of its own
        /// when newLine is set, and scrolls to it.
        /// </summary>
        public static void AppendTextColorFont(this RichTextBox box, string text, Color color, Font font, bool newLine)
        {
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;
            box.SelectionColor = color;
            box.SelectionFont = font;
            box.AppendText(newLine ? text + "\n" : text);
            box.SelectionColor = box.ForeColor;
            box.ScrollToCaret();
        }
    }
}
