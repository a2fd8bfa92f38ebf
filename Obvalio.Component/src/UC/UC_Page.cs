using System;
using System.Data;
using System.Windows.Forms;
using Obvalio.Component.Cls;

namespace Obvalio.Component.UC
{
    /// <summary>
    /// 分页: a grid and a page bar. The owner hands in how to count the rows of a filter
    /// (FunGetDataRowCount) and how to read one page (FunGetTable or FunGetData: filter, page size,
    /// offset). A page read through FunGetTable is shown by the owner in Action_DataSourceUpdate;
    /// otherwise the grid shows the table read. Export writes FunGetALLData's rows of the filter to CSV.
    /// </summary>
    public class UC_Page : UserControl
    {
        private readonly DataGridView dgv = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoGenerateColumns = false };
        private readonly FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
        private readonly Label lab_Page = new Label { AutoSize = true, Margin = new Padding(6, 8, 6, 0) };
        private readonly ComboBox cmb_PageCount = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
        private int pageCount = 100;
        private int pageTotal = 1;

        public Func<string, int, int, DataTable> FunGetTable;
        public Func<string, int, int, DataTable> FunGetData;
        public Func<string, int> FunGetDataRowCount;
        public Func<string, DataTable> FunGetALLData;
        public Action Action_DataSourceUpdate;
        public string WhereSQL = " 1=1 ";
        public int PageNo = 1;

        public UC_Page()
        {
            bar.Controls.Add(PageButton("|<", () => 1));
            bar.Controls.Add(PageButton("<", () => PageNo - 1));
            bar.Controls.Add(lab_Page);
            bar.Controls.Add(PageButton(">", () => PageNo + 1));
            bar.Controls.Add(PageButton(">|", () => pageTotal));
            cmb_PageCount.Items.AddRange(new object[] { 10, 20, 50, 100, 500 });
            cmb_PageCount.SelectedItem = pageCount;
            cmb_PageCount.SelectedIndexChanged += (s, e) => FirstChangePageCount((int)cmb_PageCount.SelectedItem);
            bar.Controls.Add(cmb_PageCount);
            Button btn_Export = new Button { Text = "导出", AutoSize = true };
            btn_Export.Click += (s, e) =>
            {
                DataTable all = FunGetALLData?.Invoke(WhereSQL);
                if (all != null) CSVHelper.DataTableToCSV(all);
            };
            bar.Controls.Add(btn_Export);
            Controls.Add(dgv);
            Controls.Add(bar);
        }

        public DataGridView GetDataGridView => dgv;

        public void SetPageBar(bool enable)
        {
            bar.Enabled = enable;
        }

        /// <summary>
        /// Rows per page; the first page is read again.
        /// </summary>
        public void FirstChangePageCount(int count)
        {
            pageCount = count;
            PageNo = 1;
            if (FunGetDataRowCount != null) OnGetPageData(WhereSQL);
        }

        /// <summary>
        /// Reads page PageNo (kept within the pages there are) of the rows the filter selects.
        /// </summary>
        public void OnGetPageData(string wheresql)
        {
            WhereSQL = wheresql;
            int rows = Math.Max(FunGetDataRowCount?.Invoke(wheresql) ?? 0, 0);
            pageTotal = Math.Max((rows + pageCount - 1) / pageCount, 1);
            PageNo = Math.Min(Math.Max(PageNo, 1), pageTotal);
            int offset = (PageNo - 1) * pageCount;
            DataTable table = FunGetTable != null ? FunGetTable(wheresql, pageCount, offset) : FunGetData?.Invoke(wheresql, pageCount, offset);
            HelperWin.UpdateUI(this, () =>
            {
                lab_Page.Text = $"{PageNo}/{pageTotal} ({rows})";
                if (Action_DataSourceUpdate != null)
                    Action_DataSourceUpdate();
                else
                    dgv.DataSource = table;
            });
        }

        private Button PageButton(string text, Func<int> page)
        {
            Button btn = new Button { Text = text, Width = 36 };
            btn.Click += (s, e) =>
            {
                PageNo = page();
                OnGetPageData(WhereSQL);
            };
            return btn;
        }
    }
}
