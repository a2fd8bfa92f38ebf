/*
 * Collects a J-Flash folder, a .bin image and a .jflash project through three browse buttons, then
 * writes a two-line batch file to Config/Temp.bat under Service.ProgramDir and runs it, waiting
 * for it to end. The OK handler takes the project path from path3, which only the browse dialog
 * sets, but takes the other two paths from the text boxes, so typed edits count only for those
 * two. Progress and errors appear in lb_status, and exceptions are also logged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;
using Obvalio.Core;
using DuiHelpers;
using System.Management;

namespace ShineBus.UI
{
    public partial class UC_ProcessBat : UserControl
    {
        public UC_ProcessBat()
        {
            InitializeComponent();
        }
        private void btn_OKSoftware_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "打开J-Flash.exe文件的保存位置...";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                path1 = dialog.SelectedPath;
                txt_software.Text = path1;
            }
        }

        private void btn_OKRecord_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "bin文件|*.bin";
            dialog.Title = "选择要打开烧录文件...";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                path2 = dialog.FileName;
                txt_RecordPath.Text = path2;
            }
        }

        /// <summary>
        /// Replaces any existing file and writes the content in the current culture's OEM code
        /// page, the encoding the console uses to read batch files; any exception is logged and
        /// yields false.
        /// </summary>
        public bool WriteBatFile(string filePath, string fileContent)
        {
            try
            {
                if (File.Exists(filePath))
                    File.Delete(filePath);

                FileStream fsFile = new FileStream(filePath, FileMode.Create, FileAccess.Write);
                StreamWriter WriterBat = new StreamWriter(fsFile, Encoding.GetEncoding(System.Globalization.CultureInfo.CurrentCulture.TextInfo.OEMCodePage));
                WriterBat.WriteLine(fileContent);
                WriterBat.Close();
                fsFile.Close();
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
                return false;
            }
        }
        private void btn_ok_Click(object sender, EventArgs e)
        {
            try
            {
                // All three paths must be non-empty and must pass DuiHelperFile.CheckAndCreatePath
                // before a batch file is written.
                if (!string.IsNullOrEmpty(path3) && DuiHelperFile.CheckAndCreatePath(path3) && !string.IsNullOrEmpty(txt_RecordPath.Text) && DuiHelperFile.CheckAndCreatePath(txt_RecordPath.Text) &&
                    !string.IsNullOrEmpty(txt_software.Text) && DuiHelperFile.CheckAndCreatePath(txt_software.Text))
                {
                    StringBuilder info_builder = new StringBuilder();
                    // cd /d changes drive as well as folder, so JFlash.exe on the next line
                    // resolves inside the chosen folder.
                    info_builder.AppendLine("cd /d \"" + txt_software.Text + "\"");
                    // Both paths are quoted so spaces survive; the image is opened at the given
                    // address with auto and exit flags.
                    info_builder.AppendLine("JFlash.exe -openprj\"" + path3 + "\" -open\"" + txt_RecordPath.Text + "\",0x08000000 -auto -exit ");
                    string file = Path.Combine(Service.ProgramDir, "Config", "Temp.bat");
                    bool writesta = WriteBatFile(file, info_builder.ToString());
                    if (writesta)
                    {
                        lb_status.Text = "创建.bat文件成功!";
                        ProcessStartInfo psi = new ProcessStartInfo() { FileName = file, WorkingDirectory = Directory.GetCurrentDirectory() };
                        Process p = Process.Start(psi);
                        // Blocks the UI thread until the batch process ends, so the finished
                        // status is only shown afterwards.
                        p.WaitForExit();
                        lb_status.Text = "操作完成!";
                    }
                    else
                        lb_status.Text = "创建.bat文件失败!";
                }
                else
                    lb_status.Text = "请选择正确路径!";
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Exception Occurred :{0},", ex.Message));
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "jflash文件|*.jflash";
            dialog.Title = "选择要打开项目...";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                path3 = dialog.FileName;
                txt_projectName.Text = path3;
            }
        }
        /// <summary>
        /// Filled by the folder browse but not read by the OK handler.
        /// </summary>
        private string path1 = "";

        private string path2 = "";

        private string path3 = "";
    }
}
