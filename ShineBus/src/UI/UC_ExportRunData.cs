using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ShineBus.UI
{
    /// <summary>
    /// What the history records of UC_ExportRunData are sent through; the host hands one in.
    /// </summary>
    public interface IRunDataCommunication
    {
        void Send(IRunDataCommunication communication, List<string> data);
    }

    /// <summary>
    /// 历史设备信息 (FrmRunData): a list of the device's run records, one a line, typed or opened
    /// from a text file; 发送 hands them to the host (FuncOnSenddata), 关闭 asks it to close.
    /// </summary>
    public class UC_ExportRunData : UserControl
    {
        public Func<List<string>, bool> FuncOnSenddata;
        public Action OnClose;
        public IRunDataCommunication communication;

        private readonly TextBox txt_Records = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
        private readonly Label lb_Result = new Label { AutoSize = true, Margin = new Padding(10, 8, 3, 3) };

        public UC_ExportRunData()
        {
            Font = new Font("微软雅黑", 10.5F);
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };
            bar.Controls.Add(NewButton("打开", Open_Click));
            bar.Controls.Add(NewButton("发送", Send_Click));
            bar.Controls.Add(NewButton("关闭", (s, e) => OnClose?.Invoke()));
            bar.Controls.Add(lb_Result);
            Controls.Add(txt_Records);
            Controls.Add(bar);
        }

        private static Button NewButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, Width = 80, Height = 30 };
            button.Click += click;
            return button;
        }

        private List<string> Records
        {
            get { return txt_Records.Lines.Where(o => o.Trim() != "").ToList(); }
        }

        private void Open_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "文本文件|*.txt;*.csv|所有文件|*.*" })
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                    txt_Records.Lines = File.ReadAllLines(dialog.FileName);
            }
        }

        private void Send_Click(object sender, EventArgs e)
        {
            List<string> records = Records;
            if (records.Count == 0)
            {
                lb_Result.Text = "没有记录";
                return;
            }
            bool sent = FuncOnSenddata?.Invoke(records) ?? false;
            lb_Result.Text = sent ? "发送成功" : "发送失败";
        }
    }
}
