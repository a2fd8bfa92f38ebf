// Stand-in for Microsoft Excel's COM interop (Microsoft.Office.Interop.Excel; there is no COM or
// Excel here): the members 004's FileExport calls, writing real workbooks through NPOI. It is
// compiled into Obvalio.Component beside 004's ExportWorksheet.cs, whose interfaces (Workbooks,
// _Workbook, Sheets) these classes implement. A workbook has one sheet; SaveCopyAs writes .xlsx,
// or .xls for that extension.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignLeft = -4131,
        xlHAlignRight = -4152,
    }

    public interface Workbook : _Workbook
    {
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new NpoiWorkbooks();

        public void Quit()
        {
        }
    }

    internal class NpoiWorkbooks : Workbooks
    {
        private readonly List<Workbook> books = new List<Workbook>();

        public Workbook Add(object Template)
        {
            Workbook book = new NpoiWorkbook();
            books.Add(book);
            return book;
        }

        public IEnumerator GetEnumerator() => books.GetEnumerator();
    }

    internal class NpoiWorkbook : Workbook
    {
        private readonly Worksheet sheet = new Worksheet();

        public bool Saved { get; set; }

        public Sheets Worksheets => new NpoiSheets(sheet);

        public void SaveCopyAs(object Filename)
        {
            string path = Filename.ToString();
            IWorkbook book = Path.GetExtension(path).Equals(".xls", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            sheet.WriteTo(book);
            using (FileStream fs = File.Create(path))
                book.Write(fs);
        }
    }

    internal class NpoiSheets : Sheets
    {
        private readonly Worksheet sheet;

        public NpoiSheets(Worksheet sheet) { this.sheet = sheet; }

        /// <summary>
        /// Sheets count from 1.
        /// </summary>
        public object this[object Index] => Convert.ToInt32(Index) == 1 ? sheet : throw new ArgumentOutOfRangeException(nameof(Index));

        public IEnumerator GetEnumerator() => new[] { sheet }.GetEnumerator();
    }

    /// <summary>
    /// A sheet held in memory until its workbook is saved: values, number formats and alignments
    /// by (row, column) from 1, and the widths AutoFit sets.
    /// </summary>
    public class Worksheet
    {
        internal readonly Dictionary<(int, int), object> Values = new Dictionary<(int, int), object>();
        internal readonly Dictionary<(int, int), string> Formats = new Dictionary<(int, int), string>();
        internal readonly Dictionary<(int, int), XlHAlign> Aligns = new Dictionary<(int, int), XlHAlign>();
        internal readonly Dictionary<int, int> Widths = new Dictionary<int, int>();
        internal XlHAlign? DefaultAlign;

        public dynamic Cells => new Range(this, 0, 0);
        public Range Columns => new Range(this, 0, 0);

        internal void WriteTo(IWorkbook book)
        {
            ISheet s = book.CreateSheet("Sheet1");
            var styles = new Dictionary<(string, XlHAlign?), ICellStyle>();
            foreach (var v in Values.OrderBy(k => k.Key.Item1).ThenBy(k => k.Key.Item2))
            {
                IRow row = s.GetRow(v.Key.Item1 - 1) ?? s.CreateRow(v.Key.Item1 - 1);
                ICell cell = row.CreateCell(v.Key.Item2 - 1);
                switch (v.Value)
                {
                    case null: break;
                    case string text: cell.SetCellValue(text); break;
                    case bool b: cell.SetCellValue(b); break;
                    case DateTime d: cell.SetCellValue(d); break;
                    case IConvertible c when !(c is char): cell.SetCellValue(c.ToDouble(null)); break;
                    default: cell.SetCellValue(v.Value.ToString()); break;
                }
                Formats.TryGetValue(v.Key, out string format);
                XlHAlign? align = Aligns.TryGetValue(v.Key, out XlHAlign a) ? a : DefaultAlign;
                if (format == null && align == null) continue;
                if (!styles.TryGetValue((format, align), out ICellStyle style))
                {
                    style = styles[(format, align)] = book.CreateCellStyle();
                    if (format != null) style.DataFormat = book.CreateDataFormat().GetFormat(format);
                    if (align != null) style.Alignment = align == XlHAlign.xlHAlignCenter ? HorizontalAlignment.Center : align == XlHAlign.xlHAlignRight ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                }
                cell.CellStyle = style;
            }
            foreach (var w in Widths)
                s.SetColumnWidth(w.Key - 1, Math.Min(w.Value, 255) * 256);
        }
    }

    /// <summary>
    /// A cell (row and column from 1), or with 0 and 0 the whole sheet.
    /// </summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row, column;

        internal Range(Worksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        public dynamic this[object RowIndex, object ColumnIndex]
        {
            get => new Range(sheet, Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex));
            set => sheet.Values[(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex))] = value;
        }

        public object Value2
        {
            get => sheet.Values.TryGetValue((row, column), out object v) ? v : null;
            set => sheet.Values[(row, column)] = value;
        }

        public object NumberFormat
        {
            get => sheet.Formats.TryGetValue((row, column), out string f) ? f : "General";
            set => sheet.Formats[(row, column)] = value?.ToString();
        }

        /// <summary>
        /// The alignment of this cell; of the whole sheet's cells for the sheet's range.
        /// </summary>
        public object HorizontalAlignment
        {
            get => sheet.Aligns.TryGetValue((row, column), out XlHAlign a) ? a : (object)sheet.DefaultAlign;
            set
            {
                if (row == 0) sheet.DefaultAlign = (XlHAlign)value;
                else sheet.Aligns[(row, column)] = (XlHAlign)value;
            }
        }

        /// <summary>
        /// The style of the sheet's cells; its HorizontalAlignment applies to all of them.
        /// </summary>
        public Range Style => new Range(sheet, 0, 0);

        public Range EntireColumn => this;

        /// <summary>
        /// Widens each column (of this one, or every one for the sheet's range) to its longest text.
        /// </summary>
        public void AutoFit()
        {
            foreach (var g in sheet.Values.Where(v => column == 0 || v.Key.Item2 == column).GroupBy(v => v.Key.Item2))
                sheet.Widths[g.Key] = g.Max(v => Text(v.Value).Sum(ch => ch > 0xFF ? 2 : 1)) + 2;
        }

        private static string Text(object value) => value is IFormattable f ? f.ToString(null, null) : value?.ToString() ?? "";
    }
}
