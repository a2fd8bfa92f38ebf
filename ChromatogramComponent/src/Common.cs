/*
 * Holds the component's shared state: the calibration manager that a successful formula-file load
 * replaces, and the directories for config, sample, formula and chart-image files. Each directory
 * is built once from the application base directory and can be reassigned by the host program.
 */
using System;
using System.IO;

namespace ChromatogramComponent
{
    /// <summary>
    /// 组件公共数据：当前标定管理对象及各文件目录（目录均以分隔符结尾，可由宿主程序重设）
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 当前标定管理对象（加载标线文件时被替换）
        /// </summary>
        internal static CalibrationManager CalibrationMngr = new CalibrationManager();

        /// <summary>
        /// 配置文件目录（ChromatogramConfig.ini）
        /// </summary>
        public static string ConfigDir = ProgramSubDir("Config");

        /// <summary>
        /// 样品文件目录（*.csf）
        /// </summary>
        public static string SampleDir = ProgramSubDir("SampleData");

        /// <summary>
        /// 标线文件目录（default.fml及备份）
        /// </summary>
        public static string CalibrationFormulaDir = ProgramSubDir("Config");

        /// <summary>
        /// 谱图图片目录
        /// </summary>
        public static string ChartImgDir = ProgramSubDir("ChartImgDir");

        private static string ProgramSubDir(string name)
        {
            // The trailing separator lets callers append a file name directly, as ToolUtility does
            // with "default.fml".
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name) + Path.DirectorySeparatorChar;
        }
    }
}
