/*
 * Small helpers used across the component. They round with midpoints away from zero and
 * interpolate linearly between two points. They load and save formula files through
 * FileSerializer, using Common.CalibrationMngr as the in-memory object. They also bind combo boxes
 * through a two-column DataTable and check file names. Load and save both turn an empty path into
 * default.fml inside Common.CalibrationFormulaDir.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace ChromatogramComponent
{
    /// <summary>
    /// 工具方法：四舍五入、两点直线取值、标线文件读写、下拉框绑定、文件名检查
    /// </summary>
    internal static class ToolUtility
    {
        /// <summary>
        /// 四舍五入（中点远离零）
        /// </summary>
        internal static double Round0(double value, int decimals)
        {
            // For example, Round0(2.5, 0) gives 3 and Round0(-2.5, 0) gives -3, where the default
            // banker's rounding gives 2 and -2.
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 四舍五入（中点远离零）
        /// </summary>
        internal static decimal Round0(decimal value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 过(x1,y1)、(x2,y2)两点的直线在x处的值
        /// </summary>
        internal static decimal GetValueOnTwoPointLine(int x1, decimal y1, int x2, decimal y2, int x)
        {
            // Equal x values would divide by zero, so y1 is returned instead.
            if (x1 == x2)
                return y1;
            // For example, the points (0,10) and (10,20) at x = 5 give 10 + 10·5/10 = 15, computed
            // in decimal.
            return y1 + (y2 - y1) * (x - x1) / (x2 - x1);
        }

        /// <summary>
        /// 加载标线文件，成功时替换当前标定管理对象
        /// </summary>
        /// <param name="filePath">标线文件，空字符串表示默认标线文件</param>
        internal static bool LoadFormulaFile(string filePath)
        {
            try
            {
                CalibrationManager mngr = FileSerializer.LoadObject(FormulaFilePath(filePath)) as CalibrationManager;
                // A missing file, or a file holding another type, leaves the current manager in
                // place.
                if (mngr == null)
                    return false;
                Common.CalibrationMngr = mngr;
                return true;
            }
            catch
            {
                // Any read or deserialization error is reported as false, and the current manager
                // is kept.
                return false;
            }
        }

        /// <summary>
        /// 保存当前标定管理对象到标线文件
        /// </summary>
        /// <param name="async">是否异步保存</param>
        /// <param name="filePath">标线文件，空字符串表示默认标线文件</param>
        internal static void SaveFormulaFile(bool async, string filePath)
        {
            if (async)
                FileSerializer.SaveObjectAsync(Common.CalibrationMngr, FormulaFilePath(filePath));
            else
                FileSerializer.SaveObject(Common.CalibrationMngr, FormulaFilePath(filePath));
        }

        private static string FormulaFilePath(string filePath)
        {
            return string.IsNullOrEmpty(filePath) ? Common.CalibrationFormulaDir + "default.fml" : filePath;
        }

        /// <summary>
        /// 绑定下拉框：显示displays，SelectedValue取values
        /// </summary>
        internal static void BindCombbox(ComboBox cbb, object[] displays, object[] values)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Display", typeof(object));
            dt.Columns.Add("Value", typeof(object));
            for (int i = 0; i < displays.Length; i++)
            {
                dt.Rows.Add(displays[i], values[i]);
            }
            // Clearing DataSource first lets the member names be set before the new table is
            // bound. values must be at least as long as displays.
            cbb.DataSource = null;
            cbb.DisplayMember = "Display";
            cbb.ValueMember = "Value";
            cbb.DataSource = dt;
        }

        /// <summary>
        /// 文件名是否合法（非空且不含非法字符）
        /// </summary>
        internal static bool IsFileNameValid(string fileName)
        {
            // Trim is used only for the emptiness test, and the untrimmed name is checked for
            // characters. The explicit list also rejects these characters on platforms whose
            // invalid set is smaller. A null name throws at Trim.
            return !string.IsNullOrEmpty(fileName.Trim()) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && fileName.IndexOfAny("\\/:*?\"<>|".ToCharArray()) < 0;
        }
    }
}
