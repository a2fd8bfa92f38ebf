/*
 * Reads and writes tabular data for a WinForms screen. Reads load CSV or plain text files, or
 * Excel workbooks through NPOI, into DataTables, and removeEmpty can drop rows whose every cell is
 * blank. Exports either drive Excel through Office Interop, or write CSV text to a file the user
 * picks in a SaveFileDialog. A CSV export usually takes two calls: DgvToString or DtToString turns
 * grid rows into delimited text, then a writer method adds a header from outPutHeader and saves
 * the file. The header and row builders share the "DisVisible" column Tag rule and the static
 * delimiter, which keeps their fields in line.
 */
using DuiHelpers;
using Microsoft.Office.Interop.Excel;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Obvalio.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;

namespace Obvalio.Component.Cls
{
    /// <summary>
    /// Every member is static, so the two static fields below are shared by all callers in the
    /// process.
    /// </summary>
    public class FileExport
    {
        public static Applang DefaultLang { get; set; } = Applang.CN;
        /// <summary>
        /// Separator appended after each field by DgvToString and DtToString, and passed to
        /// outPutHeader by DataGridViewToCSV_Int. The other CSV writers declare a local comma that
        /// hides this field, so changing it affects only those three methods.
        /// </summary>
        public static string delimiter = ",";

        /// <summary>
        /// 清除空白行
        /// </summary>
        /// <param name="dt"></param>
        protected static void removeEmpty(DataTable dt)
        {
            // Blank rows are collected first and removed afterwards, because removing while the
            // index loop runs would shift the following row into the current index and skip it.
            var list = new List<DataRow>();
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                var isEmpty = true;
                for (var j = 0; j < dt.Columns.Count; j++)
                {
                    // A cell counts as empty when its text is empty after trimming, so
                    // whitespace-only cells are empty too, and DBNull cells give "" from ToString.
                    // A table with no columns leaves isEmpty true, so every row is removed.
                    if (!string.IsNullOrEmpty(dt.Rows[i][j].ToString().Trim()))
                    {
                        isEmpty = false;
                    }
                }

                if (isEmpty)
                {
                    list.Add(dt.Rows[i]);
                }
            }

            for (var i = 0; i < list.Count; i++)
            {
                dt.Rows.Remove(list[i]);
            }
        }

        //Read CSV to DataTable
        public static DataTable ReadCSV(string path, bool isNeedRemoveEmpty = false)
        {
            // The stream is opened before the try, so a missing file throws to the caller instead
            // of being logged and turned into a null result.
            FileStream f = new FileStream(path, FileMode.Open);
            // The file is decoded as GB2312 text.
            StreamReader sr = new StreamReader(f, Encoding.GetEncoding("gb2312"));
            try
            {
                DataTable dt = new DataTable();
                string str = "";//每行数据变量

                // The first line read supplies the column names; every later line becomes a data
                // row.
                bool IsColumns = true;//首行

                while ((str = sr.ReadLine()) != null)
                {
                    // Empty fields are kept, so each value stays in its own column; the
                    // delimiter that ends each exported line is trimmed first. For example,
                    // "a,,b," splits into ["a","","b"], and "b" lands in the third column.
                    string[] mstr = str.TrimEnd(',').Split(new char[] { ',' }, StringSplitOptions.None);//csv分割符
                    // Each raw line is echoed to the console as it is read.
                    Console.WriteLine(str);

                    if (IsColumns)
                    {//首行（表中列名），循环添加列
                        int i = 0;
                        foreach (string m in mstr)
                        {
                            // The field's position is appended to each column name, so a header
                            // "Name,Age" gives columns "Name0" and "Age1". This also keeps
                            // duplicate or empty header fields from clashing when the columns are
                            // added.
                            dt.Columns.Add(m + i.ToString());
                            i++;
                        }
                        IsColumns = false;
                    }
                    else
                    {//非首行，添加行
                        DataRow dr = dt.NewRow();
                        // Rows are padded or cut to the header width: with three columns, a line
                        // "x" gives ["x","",""] and a line "a,b,c,d" drops "d".
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            dr[i] = i < mstr.Length ? mstr[i] : "";//逐列赋值
                        }
                        dt.Rows.Add(dr);
                    }

                }
                // Blank-row removal is opt-in here, while ReadFromExcel always applies it.
                if (isNeedRemoveEmpty) removeEmpty(dt);
                sr.Close();
                f.Close();

                return dt;
            }
            catch (Exception ex)
            {
                // Any parse or read failure is logged and gives null, so callers must check the
                // result before using it.
                sr.Close();
                f.Close();
                DuiHelperLog.WriteErrorLog(ex);
                return null;
            }
            finally
            {
                sr.Close();
                f.Close();
            }
        }

        //Read CSV to console
        public static void ReadCSV2(string path, bool isNeedRemoveEmpty = false)
        {

            // Prints every line of the file to the console, decoded as GB2312, and builds no
            // table.
            FileStream f = new FileStream(path, FileMode.Open);
            StreamReader sr = new StreamReader(f, Encoding.GetEncoding("gb2312"));
            try
            {

                string str = "";
                while ((str = sr.ReadLine()) != null)
                {
                    Console.WriteLine(str);
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                sr.Close();
                f.Close();
            }
        }


        static Thread workThread1;
        /*************************************Exports***********************************/
        /// <summary>
        /// 写入Excel
        /// </summary>
        /// <param name="myDGV"></param>
        /// <param name="fName">文件名前缀</param>
        /// <param name="xx"></param>
        public static bool ExportExcels(System.Windows.Forms.DataGridView myDGV, string fName, int xx)
        {
            // Exports four fixed grid columns, in the order 3, 2, 8, 7, to a new worksheet. It
            // returns false when the dialog is cancelled or saving fails, and true after a
            // successful save.
            string savePath = "";
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "xlsx";
            saveDialog.Filter = "Excel文件|*.xlsx";
            // The suggested file name is the fName prefix followed by the current date in
            // yyyy-MM-dd form.
            saveDialog.FileName = fName + DateTime.Now.ToString("yyyy-MM-dd");
            bool picked = saveDialog.ShowDialog() == DialogResult.OK;
            savePath = saveDialog.FileName;
            // FileName is read before this check, but a cancelled dialog ends the export here
            // before Excel is started.
            if (!picked) return false; //被点了取消  
            Microsoft.Office.Interop.Excel.Application xlApp;
            // Creating the Interop Application starts an Excel process, which Quit below closes.
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            if (xlApp == null)
            {
                System.Windows.Forms.MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel");
                return false;
            }
            Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
            Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            // Interop collections are 1-based, so index 1 is the single sheet the template
            // created.
            Microsoft.Office.Interop.Excel.Worksheet worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];


            // Row 1 holds the headers of grid columns 3, 2, 8 and 7. The grid must have at least
            // nine columns, or the indexer throws.
            worksheet.Cells[1, 1] = myDGV.Columns[3].HeaderText; ;
            worksheet.Cells[1, 2] = myDGV.Columns[2].HeaderText;
            worksheet.Cells[1, 3] = myDGV.Columns[8].HeaderText;
            worksheet.Cells[1, 4] = myDGV.Columns[7].HeaderText; ;

            for (int r = 0; r < myDGV.RowCount; r++)
            {
                // Grid row r lands on sheet row r + 2, because Excel rows start at 1 and row 1
                // holds the headers: grid row 0 goes to sheet row 2.
                worksheet.Cells[r + 2, 1] = myDGV.Rows[r].Cells[3].Value;
                worksheet.Cells[r + 2, 2] = myDGV.Rows[r].Cells[2].Value;
                worksheet.Cells[r + 2, 3] = myDGV.Rows[r].Cells[8].Value;
                worksheet.Cells[r + 2, 4] = myDGV.Rows[r].Cells[7].Value;

            }
            // DoEvents lets the UI process pending messages after the long cell copy.
            System.Windows.Forms.Application.DoEvents();
            // rr runs from 1 to RowCount + 1, which covers the header row and every data row
            // written above.
            for (int rr = 1; rr < myDGV.RowCount + 2; rr++)
            {
                for (int ch = 1; ch < 6; ch++)
                {
                    worksheet.Cells[rr, ch].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                }
            }

            worksheet.Columns.EntireColumn.AutoFit();//列宽自适应。  
            if (savePath != "")
            {
                try
                {
                    // Marking the workbook as saved stops Quit from asking about unsaved changes.
                    // SaveCopyAs then writes the file without changing that in-memory state.
                    workbook.Saved = true;
                    workbook.SaveCopyAs(savePath);
                }
                catch (Exception ex)
                {
                    // The exception text is shown in a message box, and the method returns false.
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                    return false;
                }
            }
            xlApp.Quit();
            // Forcing a collection lets the runtime release the COM wrappers that still refer to
            // the Excel objects.
            GC.Collect();//强行销毁  
            MessageBox.Show("文件： " + savePath + "保存成功!", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            return true;

        }

        /// <summary>
        /// 写入Excel
        /// </summary>
        /// <param name="myDGV"></param>
        /// <param name="fName">文件名前缀</param>

        public static void ExportExcels(System.Windows.Forms.DataGridView myDGV, string fName)
        {
            // Follows the same Excel flow as the three-argument overload, but copies every grid
            // column in grid order and returns nothing.
            string savePath = "";
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "xlsx";
            saveDialog.Filter = "Excel文件|*.xlsx";
            saveDialog.FileName = fName + DateTime.Now.ToString("yyyy-MM-dd");
            bool picked = saveDialog.ShowDialog() == DialogResult.OK;
            savePath = saveDialog.FileName;
            if (!picked) return; //被点了取消  
            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
            if (xlApp == null)
            {
                System.Windows.Forms.MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel");
                return;
            }
            Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
            Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            Microsoft.Office.Interop.Excel.Worksheet worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];


            for (int n = 0; n < myDGV.ColumnCount; n++)
            {
                // Grid column n goes to sheet column n + 1, with headers in row 1.
                worksheet.Cells[1, n + 1] = myDGV.Columns[n].HeaderText;
            }

            // Rows.Count includes the grid's new-row placeholder when the grid allows adding rows,
            // and that row is exported with its empty values.
            for (int r = 0; r < myDGV.Rows.Count; r++)
            {
                for (int i = 0; i < myDGV.ColumnCount; i++)
                {
                    worksheet.Cells[r + 2, i + 1] = myDGV.Rows[r].Cells[i].Value;
                }
                // DoEvents runs once per copied row so the window keeps repainting during large
                // exports.
                System.Windows.Forms.Application.DoEvents();
            }
            worksheet.Columns.EntireColumn.AutoFit();//列宽自适应。  
            if (savePath != "")
            {
                try
                {
                    workbook.Saved = true;
                    workbook.SaveCopyAs(savePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                }
            }
            xlApp.Quit();
            GC.Collect();//强行销毁  
            MessageBox.Show("文件： " + savePath + "保存成功!", "信息提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        /***********************************************************************************/


        /// <summary>
        /// 以首行建立DataTable的列
        /// </summary>
        /// <param name="Row"></param>
        /// <returns></returns>
        private static DataTable BuildDataTable(IRow Row)
        {
            // Returns null when the first row has no cells, and ReadFromExcel then leaves that
            // sheet out of its result.
            DataTable dt = null;
            if (Row.Cells.Count > 0)
            {
                dt = new DataTable();
                //首先将Excel中SheetName的第一行数据设置为DataTable数据列的所有列
                for (int i = 0; i < Row.LastCellNum; i++)
                {
                    // A null header cell adds no column, so the table can be narrower than the
                    // header span. ReadFromExcel later reads data cells by position, from 0 to
                    // Columns.Count - 1. Header texts that repeat make Columns.Add throw
                    // DuplicateNameException.
                    if (Row.GetCell(i) != null)
                    {
                        dt.Columns.Add(Row.GetCell(i) + "");
                    }
                }
            }

            return dt;
        }

        //将Excel中的单元格类型映射为DataTable中相应的Object类型
        private static Object GetValueType(ICell cell)
        {
            // Maps an NPOI cell to a typed value. A blank or null cell gives null, and a numeric
            // cell gives a DateTime when its format is a date format, otherwise a double.
            if (cell == null)
                return null;
            switch (cell.CellType)
            {
                case CellType.Blank://BLANK:  
                    return null;
                case CellType.Boolean://BOOLEAN:  
                    return cell.BooleanCellValue;
                case CellType.Numeric://NUMERIC:  
                    if (DateUtil.IsCellDateFormatted(cell))
                    {
                        return cell.DateCellValue;
                    }
                    else
                    {
                        return cell.NumericCellValue;
                    }
                case CellType.String://STRING:  
                    return cell.StringCellValue;
                case CellType.Error://ERROR:  
                    return cell.ErrorCellValue;
                case CellType.Formula://FORMULA:  
                    // The formula cell's type is changed to string in place, which alters the
                    // loaded workbook's cell before its text is returned.
                    cell.SetCellType(CellType.String);
                    return cell.StringCellValue;
                default:
                    // Cell types not listed above give the formula text with a leading "=".
                    return "=" + cell.CellFormula;
            }
        }


        /// <summary>
        /// Opens the workbook once for each requested sheet number. For each sheet it builds
        /// columns from row 0, copies the later rows as text and drops blank rows, then returns one
        /// table per sheet that had a header row.
        /// </summary>
        public static List<DataTable> ReadFromExcel(string FilePath, List<int> listSheet = null)
        {
            List<DataTable> dtReturn = new List<DataTable>();
            // Sheets are numbered from 1. With no list given, the first sheet alone is read.
            if (listSheet == null) listSheet = new List<int>() { 1 };
            for (int i = 0; i < listSheet.Count; i++)
            {
                DataTable dt = null;
                IWorkbook wk = null;
                // The extension test is exact and case-sensitive: only ".xls" uses HSSFWorkbook,
                // while ".XLS" and every other extension go to XSSFWorkbook.
                string extension = System.IO.Path.GetExtension(FilePath);
                // The file is reopened and parsed in full on every pass of the sheet loop. The
                // using block closes it once the workbook object is built.
                using (FileStream fileStream = System.IO.File.OpenRead(FilePath))
                {
                    if (extension.Equals(".xls"))
                    {
                        //把xls文件读入workbook变量里，之后就可以关闭了  
                        wk = new HSSFWorkbook(fileStream);
                    }
                    else
                    {
                        wk = new XSSFWorkbook(fileStream);
                    }
                }
                // Converts the 1-based sheet number to NPOI's 0-based index. A number of 0, or one
                // past the sheet count, makes GetSheetAt throw.
                ISheet sheetname = wk.GetSheetAt(listSheet[i] - 1);
                Console.WriteLine(sheetname.SheetName);
                //获取sheet中的第一行数据  
                IRow row1 = sheetname.GetRow(0);
                dt = BuildDataTable(row1);
                // Sheets without header cells add nothing, so the returned list can be shorter
                // than listSheet and its positions may not match the requested sheet numbers.
                if (dt != null)
                {
                    if (sheetname.LastRowNum >= 1)
                    {
                        // LastRowNum is the 0-based index of the last row. A header plus three
                        // data rows gives LastRowNum 3, and index runs from 1 to 3.
                        for (int index = 1; index < sheetname.LastRowNum + 1; index++)
                        {
                            IRow row = sheetname.GetRow(index);
                            // Rows that are missing from the sheet are skipped, not added as empty
                            // rows.
                            if (row == null)
                            {
                                continue;
                            }
                            List<object> listValues = new List<object>();

                            for (int i2 = 0; i2 < dt.Columns.Count; i2++)
                            {
                                // Each value is stored as the cell's ToString text, and a missing
                                // cell becomes an empty string, so every column holds strings.
                                listValues.Add(row.GetCell(i2) == null ? string.Empty : row.GetCell(i2).ToString());
                            }

                            dt.Rows.Add(listValues.ToArray());

                        }
                    }

                    // Blank-row removal always runs here. It also drops rows whose cells exist but
                    // are all empty or whitespace.
                    removeEmpty(dt);
                    dtReturn.Add(dt);
                }
            }
            return dtReturn;
        }

        /*************************************Exports 1: 数据*******************************************/
        /// <summary>
        /// 写入Excel : 日，月，年
        /// </summary>
        public static void ExportExcels()
        {
            // Builds a fixed-layout sheet with titles in column 1 of rows 2, 5, 8 and 11. Day
            // labels and values go in rows 3 and 4 across 366 columns, month rows 6 and 7 span 300
            // columns, and year rows 9 and 10 span 25 columns.
            int rowMonth = 300;


            double[] doubleDay = new double[366];
            double[] doubleMonth = new double[300];
            double[] doubleYear = new double[25];

            string recordTime = "2000-01-01";
            string recordMonth = "2000-01";
            string recordYear = "2000";
            string unit = "0.0";
            int count = 0;

            DateTime[] dropDateDay = new DateTime[366];
            DateTime[] dropMonth = new DateTime[300];
            DateTime[] dropDateYear = new DateTime[25];


            DateTime[] dpDay = new DateTime[366];
            DateTime[] dpMonth = new DateTime[300];
            DateTime[] dpYear = new DateTime[25];

            double[] doubleDayDrop = new double[366];
            double[] doubleMonthDrop = new double[300];
            double[] doubleYearDrop = new double[25];

            string savePath = "";
            SaveFileDialog saveDialog = new SaveFileDialog();
            saveDialog.DefaultExt = "xlsx";
            saveDialog.Filter = "Excel文件|*.xlsx";
            saveDialog.FileName = "data" + DateTime.Now.ToString("yyyy-MM-dd");
            saveDialog.ShowDialog();
            savePath = saveDialog.FileName;
            // The export goes on only when the chosen path contains ':', for example a
            // drive-letter path. The dialog result itself is not checked.
            if (savePath.IndexOf(":") < 0) return; //被点了取消  
            Microsoft.Office.Interop.Excel.Application xlApp;
            xlApp = new Microsoft.Office.Interop.Excel.Application();
            if (xlApp == null)
            {
                MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel");
                return;
            }
            Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
            Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            Microsoft.Office.Interop.Excel.Worksheet worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];

            #region write excel 第一行次
            //第一行次
            worksheet.Cells[1, 1] = "Current Record Time:" + recordTime;

            worksheet.Cells[2, 1] = "Recent One Year(Every Day)";
            worksheet.Cells[5, 1] = "Recent 25 Years(Every Month)";
            worksheet.Cells[8, 1] = "Recent 25 Years(Every Year)";
            worksheet.Cells[11, 1] = "Recent 25 Years(Total)";
            worksheet.Cells[12, 1] = unit;


            for (int i = 0; i < doubleDay.Length; i++)
            {
                // The date is written as text, then the cell's NumberFormat is set so Excel shows
                // any date it parses in the same yyyy-MM-dd form.
                worksheet.Cells[3, i + 1] = dpDay[i].ToString("yyyy-MM-dd");

                worksheet.Cells[3, i + 1].NumberFormat = "yyyy-MM-dd";
                worksheet.Cells[4, i + 1] = doubleDay[i];
            }
            // rowMonth bounds the month loop and equals the length of the month arrays, so both
            // indexes stay in range.
            for (int i = 0; i < rowMonth; i++)
            {
                worksheet.Cells[6, i + 1] = dpMonth[i].ToString("yyyy-MM");

                worksheet.Cells[6, i + 1].NumberFormat = "yyyy-MM";
                worksheet.Cells[7, i + 1] = doubleMonth[i];
            }
            for (int i = 0; i < doubleYear.Length; i++)
            {
                worksheet.Cells[9, i + 1] = dpYear[i].ToString("yyyy");
                worksheet.Cells[10, i + 1] = doubleYear[i];
            }
            #endregion

            System.Windows.Forms.Application.DoEvents();
            worksheet.Columns.EntireColumn.AutoFit();//列宽自适应。  
            // Alignment is set on the style the cells share, so every cell using that style is
            // left-aligned, not only the written range.
            worksheet.Cells.Style.HorizontalAlignment = XlHAlign.xlHAlignLeft;

            //Save
            if (savePath != "")
            {
                try
                {
                    workbook.Saved = true;
                    workbook.SaveCopyAs(savePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                }
            }
            xlApp.Quit();
            GC.Collect();//强行销毁  

        }


        /// <summary>
        /// 写入CSV
        /// </summary>
        /// <param name="strRowValue"></param>
        /// <param name="dgv"></param>
        public static bool DataTableToCSV(string strRowValue, DataGridView dgv)
        {

            // Writes a header built from the grid's columns, then the caller's prepared row text,
            // which is usually the output of DgvToString or DtToString. Result becomes true only
            // after both lines are written without an exception.
            bool result = false;
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Filter = "Excel CSV 文件 (*.CSV)|*.CSV",
                FileName = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = true,
                CreatePrompt = false,
                Title = "保存为CSV文件"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                string delimiter = ",";
                Stream myStream;
                myStream = saveDialog.OpenFile();
                // Code page 0 asks the framework for its default encoding rather than a fixed one
                // such as UTF-8.
                StreamWriter sw = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    // This local "," hides the static delimiter, so the header separator here does
                    // not follow changes to that field.
                    String strHeader = outPutHeader(dgv, delimiter);
                    sw.WriteLine(strHeader);
                    sw.WriteLine(strRowValue);
                    sw.Close();
                    myStream.Close();
                    result = true;

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }

                finally
                {
                    sw.Close();
                    myStream.Close();
                }
            }

            return result;
        }


        public static bool DataGridViewToCSV(DataGridView dgv, string strRowValue)
        {
            // Uses the same dialog-then-write flow as DataTableToCSV, with the parameters in the
            // other order.
            bool result = false;
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Filter = "Excel CSV 文件 (*.CSV)|*.CSV",
                FileName = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = false,
                CreatePrompt = false,
                Title = "保存为CSV文件"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                string delimiter = ",";
                Stream myStream;
                myStream = saveDialog.OpenFile();
                StreamWriter sw = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    //写出列名称
                    String strHeader = outPutHeader(dgv, delimiter);
                    sw.WriteLine(strHeader);

                    //写出各行数据
                    sw.WriteLine(strRowValue);
                    sw.Close();
                    myStream.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    result = true;
                    sw.Close();
                    myStream.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Joins the headers of the columns that lstVisibleColumn allows (null allows every
        /// column), leaving out any column whose Tag reads "DisVisible". Every header is followed
        /// by the delimiter, so headers "A" and "B" give "A,B,". ReadCSV trims that trailing comma
        /// before splitting.
        /// </summary>
        public static string outPutHeader(DataGridView dgv, string delimiter, List<int> lstVisibleColumn = null)
        {
            string strHeader = "";

            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                // lstVisibleColumn holds grid column indexes. A column must be both listed and not
                // tagged "DisVisible" to appear in the header.
                if (lstVisibleColumn == null || lstVisibleColumn.Contains(i))
                {
                    if (dgv.Columns[i].Tag != null && dgv.Columns[i].Tag.ToString() == "DisVisible")
                    {
                        continue;
                    }

                    strHeader = strHeader + dgv.Columns[i].HeaderText + delimiter;
                }
            }

            return strHeader;
        }

        public static int DataGridViewToCSV_Int(DataGridView dgv, string strRowValue, List<int> lstVisibleCol = null)
        {
            // Returns 1 when the dialog was confirmed and the write was attempted, and 2 when the
            // dialog was cancelled.
            int result = 0;
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Filter = "Excel CSV File (*.CSV|*.CSV",
                FileName = "data" + DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = false,
                CreatePrompt = false,
                Title = "Save as CSV File"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                Stream myStream;
                myStream = saveDialog.OpenFile();
                // The header uses the shared static delimiter and applies the same column filter
                // that DgvToString takes, which keeps header and row fields aligned.
                StreamWriter sw = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    //写出列名称
                    String strHeader = outPutHeader(dgv, delimiter, lstVisibleCol);

                    sw.WriteLine(strHeader);

                    //写出各行数据
                    sw.WriteLine(strRowValue);
                    sw.Close();
                    myStream.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    result = 1;
                    sw.Close();
                    myStream.Close();
                }
            }
            else
            {
                result = 2;
            }
            return result;
        }

        public static string DgvToString(DataGridView dgv, List<int> lstVisibleCol = null)
        {
            // Builds CSV text from the grid one row at a time. Each row holds the formatted text
            // of the allowed columns, each value followed by the delimiter, and ends with "\r\n".
            // Two columns showing 1 and x give "1,x,\r\n".
            int Rowcount = dgv.Rows.Count;
            List<int> lstcol = new List<int>();
            string strRowValue = "";

            //得到列序号
            lstcol = toGetColumnName(dgv);
            // With every column tagged "DisVisible", there is nothing to write, and the result is
            // an empty string.
            if (lstcol.Count <= 0) //当只有显示列序号
            {
                return "";
            }

            for (int i = 0; i < Rowcount; i++)
            {
                for (int k = 0; k < lstcol.Count; k++)
                {
                    // Applies the same optional index filter as outPutHeader, so each row has as
                    // many fields as the header line.
                    if (lstVisibleCol != null && !lstVisibleCol.Contains(lstcol[k]))
                    {
                        continue;
                    }

                    var temp = dgv.Rows[i].Cells[lstcol[k]].Value ?? "";

                    string str = temp.ToString();

                    // EditedFormattedValue is the text the cell displays, including any edit in
                    // progress and the display text of combo-box cells, not the raw stored value.
                    strRowValue += string.Format("{0}{1}", dgv.Rows[i].Cells[lstcol[k]].EditedFormattedValue, delimiter);
                }

                // Rows.Count includes the new-row placeholder when the grid allows adding rows, so
                // that row adds an empty line of separators.
                strRowValue += "\r\n";
            }
            return strRowValue;
        }
        /// <summary>
        /// 得到允许输出的列序号
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        private static List<int> toGetColumnName(DataGridView dgv)
        {
            // Returns, in grid order, the indexes of columns whose Tag text is not "DisVisible".
            // The column's Visible property is not checked.
            List<int> lstRe = new List<int>();
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                if (dgv.Columns[i].Tag != null && dgv.Columns[i].Tag.ToString() == "DisVisible")
                {
                    continue;
                }
                else
                {
                    lstRe.Add(i);
                }
            }

            return lstRe;
        }

        public static string DtToString(DataTable table, DataGridView dgv)
        {
            // Builds CSV text with one line per table row, using the grid's allowed columns. The
            // number of rows comes from the table, but values are read from the grid row at the
            // same index, so the grid must have at least as many rows, in the same order.
            List<int> lst = new List<int>();
            string strRowValue = "";
            try
            {
                lst = toGetColumnName(dgv);
                if (lst.Count <= 0) //当只有显示列序号
                {
                    return strRowValue;
                }

                int Rowcount = table.Rows.Count;
                for (int i = 0; i < Rowcount; i++)
                {
                    string strtype = "";
                    for (int k = 0; k < lst.Count; k++)
                    {
                        var temp = dgv.Rows[i].Cells[lst[k]].Value;

                        strtype = temp != null ? temp.ToString() : "";

                        // For a combo-box column with a non-empty Tag, the Tag text names a list
                        // from DuiHelperSetting.GetDataType. An entry whose Key equals the raw
                        // value replaces the value with the entry's CN text, and unmatched values
                        // stay as they are.
                        var dt = dgv.Columns[lst[k]] as DataGridViewComboBoxColumn;
                        if (dt != null)
                        {
                            var type = $"{dt.Tag}";
                            if (!string.IsNullOrEmpty(type))
                            {
                                var sl = DuiHelperSetting.GetDataType(type);
                                var item = sl.Find(o => o.Key == strtype);
                                if (item != null) strtype = item.CN;
                            }
                        }

                        // A byte-array cell value prints as its type name. In that case the table
                        // cell is cast to byte[] and written as hyphen-separated hex, so bytes
                        // 0x0A and 0xFF become "0A-FF".
                        if (strtype == "System.Byte[]")
                        {
                            byte[] vbs = (byte[])table.Rows[i][lst[k]];
                            string smh = System.BitConverter.ToString(vbs);
                            strRowValue = strRowValue + smh + delimiter;
                            continue;
                        }

                        strRowValue = strRowValue + strtype + delimiter;
                    }
                    strRowValue += "\r\n";
                }
            }
            catch (Exception ex)
            {
                // On any error, such as a grid with fewer rows than the table, the error is logged
                // and the text built so far is returned.
                DuiHelperLog.WriteErrorLog(ex);

            }
            return strRowValue;
        }

        public static bool DataToString(DataTable table, string strHeader, List<int> lstVisibleColumn = null, string fileName = "")
        {

            // Writes the caller's header line, then one line per table row. lstVisibleColumn
            // selects table column indexes, not grid ones, and null keeps every column. Every
            // value is followed by a comma, and DBNull values become empty fields.
            bool result = false;
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Filter = "Excel CSV 文件 (*.CSV)|*.CSV",
                FileName = fileName + DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = false,
                CreatePrompt = false,
                Title = "保存为CSV文件"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                string delimiter = ",";
                Stream myStream;
                myStream = saveDialog.OpenFile();
                StreamWriter sw = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    //写出列名称
                    sw.WriteLine(strHeader);

                    //写出各行数据
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        string strRowValue = "";

                        for (int k = 0; k < table.Columns.Count; k++)
                        {
                            if (lstVisibleColumn != null)
                            {
                                if (lstVisibleColumn.Contains(k))
                                {
                                    strRowValue = strRowValue + table.Rows[i][k].ToString() + delimiter;
                                }
                            }
                            else if (lstVisibleColumn == null) strRowValue = strRowValue + table.Rows[i][k].ToString() + delimiter;
                        }
                        sw.WriteLine(strRowValue);
                    }
                    sw.Close();
                    myStream.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    result = true;
                    sw.Close();
                    myStream.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// 导出List到 CSV
        /// </summary>
        /// <param name="lstDataStr"></param>
        /// <returns></returns>
        public static bool LstStrToCSv(List<List<string>> lstDataStr)
        {
            // Each inner list is one row of "title:value" entries. The header line takes the
            // titles of the first list, and then every list, the first included, is written as a
            // data row of values. An empty outer list gives an empty file.
            bool result = false;
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Filter = "Excel CSV 文件 (*.CSV)|*.CSV",
                FileName = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = false,
                CreatePrompt = false,
                Title = "保存为CSV文件"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                string delimiter = ",";
                Stream myStream;
                myStream = saveDialog.OpenFile();
                StreamWriter sw = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    if (lstDataStr.Count > 0)
                    {
                        List<string> lstHeader = lstDataStr[0];
                        string strHeader = "";
                        for (int k = 0; k < lstHeader.Count; k++)
                        {
                            // The title is the text before the first colon, so "Name:Tom" gives
                            // "Name", and an entry with no colon gives its whole text.
                            string[] strStrTitle = lstHeader[k].Split(':');
                            strHeader = strHeader + strStrTitle[0] + delimiter;
                        }
                        sw.WriteLine(strHeader);
                    }

                    for (int i = 0; i < lstDataStr.Count; i++)
                    {
                        List<string> lstTempContent = lstDataStr[i];
                        List<string> lstResult = new List<string>();
                        foreach (string s in lstTempContent)
                        {
                            // Entries that repeat as whole strings are written once, at their
                            // first position: ["a:1","b:2","a:1"] becomes "1,2,".
                            if (!lstResult.Contains(s)) //这个判断中不能包含相同项.
                            {
                                lstResult.Add(s);
                            }
                        }
                        lstTempContent = lstResult;
                        string strRowValue = "";
                        for (int k = 0; k < lstTempContent.Count; k++)
                        {
                            string[] strStrTitle = lstTempContent[k].Split(new char[] { ':' }, 2);
                            // Everything after the first colon is written. An
                            // entry with no colon makes strStrTitle[1] throw, and the error is
                            // shown in a message box.
                            strRowValue = strRowValue + strStrTitle[1] + delimiter;
                        }
                        sw.WriteLine(strRowValue);
                    }
                    sw.Close();
                    myStream.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    result = true;
                    sw.Close();
                    myStream.Close();
                }
            }

            return result;
        }


        public static DataTable TXT2DataTable(string path)
        {
            // Reads a comma-separated text file with File.OpenText, which decodes UTF-8. The first
            // line becomes the column names, used as they stand and without numbering. Fields are
            // split on every comma, with no quoting.
            try
            {
                StreamReader reader = File.OpenText(path);
                DataTable dt = new DataTable();
                // An empty file makes ReadLine return null, so Split throws and the method returns
                // null. Repeated header names make Columns.Add throw, with the same null result.
                string str = reader.ReadLine();
                string[] fields = str.Split(',');
                foreach (string title in fields)
                {
                    DataColumn dc = dt.Columns.Add(title.ToString());
                }
                string s;
                while ((s = reader.ReadLine()) != null)
                {
                    string[] fileds = s.Split(',');
                    DataRow dr = dt.NewRow();
                    // Extra fields beyond the header width are ignored, while a line with fewer
                    // fields than columns throws and turns the whole result into null.
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        dr[i] = fileds[i];
                    }
                    dt.Rows.Add(dr);
                }
                reader.Close();
                return dt;
            }
            catch (Exception ex)
            {

                return null;
            }
        }

        public static void ExportExcelFile(DataTable dt, string fileName)
        {
            // Writes the table as comma-separated text to fileName plus ".txt", creating that
            // file's parent folder when needed. The "export" folder is created relative to the
            // current directory, but the path written does not use it.
            string ProgramPath = "export";

            if (!Directory.Exists(ProgramPath)) Directory.CreateDirectory(ProgramPath);

            string path = string.Format("{0}.txt", fileName);
            FileInfo file = new FileInfo(path);
            if (!file.Directory.Exists)
            {
                file.Directory.Create();
            }

            // Append mode adds to an existing file, so each call writes another header line
            // followed by its rows.
            FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write);
            // The text is written as UTF-8, unlike the CSV writers above, which use code page 0.
            StreamWriter sw = new StreamWriter(fs, Encoding.UTF8);
            //开始写入
            string data = "";
            int i = 0;
            if (i == 0)
            {//写入列名称
                i++;
                // Commas go only between fields, so there is no trailing comma: columns A and B
                // with one row 1, 2 give "A,B" then "1,2". Values are not quoted, so a value
                // containing a comma shifts the later fields.
                for (int k = 0; k < dt.Columns.Count; k++)
                {
                    data += dt.Columns[k].ColumnName;
                    if (k < dt.Columns.Count - 1)
                    {
                        data += ",";
                    }
                }
                sw.WriteLine(data);
            }
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                data = "";
                for (int k = 0; k < dt.Columns.Count; k++)
                {//逐行写入dt table中的内容
                    string sTemp = dt.Rows[j][k].ToString();
                    data += sTemp;
                    if (k < dt.Columns.Count - 1)
                    {
                        data += ",";
                    }
                }
                sw.WriteLine(data);
            }




            sw.Close();
            fs.Close();


        }


        public static bool ListStrToCSv(List<string> StrContent, string strHeader)
        {

            // Writes the header, unless it equals "", and then each string of StrContent as its
            // own line, unchanged. Callers supply their own separators inside the strings.
            bool result = false;
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Filter = "Excel CSV 文件 (*.CSV)|*.CSV",
                FileName = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = false,
                CreatePrompt = false,
                Title = "保存为CSV文件"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                string delimiter = ",";
                Stream myStream;
                myStream = saveDialog.OpenFile();
                StreamWriter sw = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    if (strHeader != "")
                    {
                        sw.WriteLine(strHeader);
                    }

                    if (StrContent.Count > 0)
                    {
                        for (int i = 0; i < StrContent.Count; i++)
                        {
                            sw.WriteLine(StrContent[i]);
                        }
                    }





                    sw.Close();
                    myStream.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    result = true;
                    sw.Close();
                    myStream.Close();
                }
            }

            return result;

        }

        public static bool SBToCSv(StringBuilder StrContent, string strHeader)
        {

            // Writes the header, unless it equals "", then the whole builder content in one
            // WriteLine call. A null builder writes the header alone.
            bool result = false;
            SaveFileDialog saveDialog = new SaveFileDialog
            {
                Filter = "Excel CSV 文件 (*.CSV)|*.CSV",
                FileName = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = false,
                CreatePrompt = false,
                Title = "保存为CSV文件"
            };

            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                string delimiter = ",";
                Stream myStream;
                myStream = saveDialog.OpenFile();
                StreamWriter sw = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    if (strHeader != "")
                    {
                        sw.WriteLine(strHeader);
                    }

                    if (StrContent != null)
                    {

                        sw.WriteLine(StrContent);


                    }





                    sw.Close();
                    myStream.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    result = true;
                    sw.Close();
                    myStream.Close();
                }
            }

            return result;

        }

    }
}
