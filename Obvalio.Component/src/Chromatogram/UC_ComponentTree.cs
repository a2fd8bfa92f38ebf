/*
 * Shows a chromatogram sample's peaks in a tree grid, one top-level row per peak, plus child rows
 * for a peak whose name joins several components with '+', each child holding that component's
 * share of the concentration. AddComponentItem rebuilds the grid from a peak list and keeps that
 * list in peakLists. Concentration edits, whether typed into a cell or applied by
 * BatchModifyConcentration, pass through TGV_Comp_CellValueChanged, which runs only while
 * isBeginEdit is set and writes the new value back to the peak with the same Id. Context menu
 * items dispatch on their Tag to naming, ratio, calibration and export actions, most of which go
 * through ucChromatogram, so that field must be set before the menu or a row selection is used.
 * Grid selection and chart selection follow each other, and the CurrentCellChanged handler is
 * detached whenever code moves the current cell, so the two sides never call back into each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DuiHelpers;
using ExpandableGridView;
using Obvalio.Core;
using Obvalio.Core.DataModel;
using Obvalio.Component.Cls;
using Obvalio.Component.Frm;
using ChromatogramComponent;
using SolveBex.DbHelperSqlite;

namespace Obvalio.Component.Chromatogram
{
    public partial class UC_ComponentTree : UserControl
    {
        /// <summary>
        /// One style object shared by the numeric columns, so Id, Concentration, TopTime, Height
        /// and Area all display with two decimals (12.3456 shows as 12.35).
        /// </summary>
        private DataGridViewCellStyle CellStyle = new DataGridViewCellStyle { Format = "f2" };
        public ModulesType ModuleType;
        /// <summary>
        /// Gives the enum member name of ModuleType, for example "DataProcess" when ModuleType is
        /// ModulesType.DataProcess.
        /// </summary>
        public string ModuleName => Enum.GetName(typeof(ModulesType), ModuleType);

        private List<TreeGridNode> lsNode = new List<TreeGridNode>();
        /// <summary>
        /// Filled by SetSelHisData.
        /// </summary>
        private HistoricalConData historicalConData = null;
        /// <summary>
        /// Built from historicalConData by HelperComponent.ChangeHistoricalConData, and emptied
        /// rather than set to null when the historical data is cleared.
        /// </summary>
        private Dictionary<string, double> DicHisChangeData = null;

        /// <summary>
        /// 峰列表
        /// </summary>
        public List<Peak> peakLists = new List<Peak>();

        /// <summary>
        /// Needed by the menu actions and by both selection-sync handlers; none of them check it
        /// for null before calling into it.
        /// </summary>
        public ChromatogramComponent.UCChromatogram ucChromatogram;


        public List<string> CompNamelist = null;

        /// <summary>
        /// 当前样品
        /// </summary>
        public Sample SelSample = null;

        /// <summary>
        /// Column positions follow the order in which InitUI adds columns: Name is 0, Id is 1 and
        /// Concentration is 2. Adding or reordering columns there shifts these indexes.
        /// </summary>
        private int nameIndex = 0;
        private int concentrationIndex = 2;

        /// <summary>
        /// Set by CellBeginEdit or by BatchModifyConcentration and cleared by CellValueChanged. It
        /// separates user or batch edits from values written while rows are being built, which must
        /// not be pushed back to the peaks.
        /// </summary>
        private bool isBeginEdit = false;
        private double BeforeEditConcentration = 0;
        /// <summary>
        /// Columns are created right after the designer layout, so they exist before
        /// AddComponentItem or any handler touches the grid.
        /// </summary>
        public UC_ComponentTree()
        {
            InitializeComponent();
            InitUI();
        }


        public void InitUI()
        {
            // The tree column has to come first because only its cells are TreeGridCell, and the
            // code reads OwningNode from cell 0 to reach a row's child nodes.
            var colName = new TreeGridColumn
            {
                HeaderText = PubLangSer.Lang(Langs.Name),
                DataPropertyName = "Name",
                Name = "Name",
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.Automatic,
            };
            TGV_Comp.Columns.Add(colName);
            // Holds the peak ID used to find the Peak behind a row; it stays hidden and only
            // serves as a lookup key.
            var colWaveLength = new DataGridViewTextBoxColumn
            {
                DataPropertyName = "Id",
                Name = "Id",
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                Visible = false
            };
            TGV_Comp.Columns.Add(colWaveLength);

            // The only editable column. The grid's EditMode is EditProgrammatically, so editing
            // starts only through the BeginEdit call in TGV_Comp_CellDoubleClick.
            var colConcentration = new DataGridViewTextBoxColumn
            {
                HeaderText = PubLangSer.Lang(Langs.Concentration),
                DataPropertyName = "Concentration",
                Name = "Concentration",
                DefaultCellStyle = CellStyle,
                ReadOnly = false,
                SortMode = DataGridViewColumnSortMode.Programmatic,
            };
            TGV_Comp.Columns.Add(colConcentration);

            var colTopTime = new DataGridViewTextBoxColumn
            {
                HeaderText = PubLangSer.Lang(Langs.TopTime),
                DataPropertyName = "TopTime",
                Name = "TopTime",
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            TGV_Comp.Columns.Add(colTopTime);

            var colHeight = new DataGridViewTextBoxColumn
            {
                HeaderText = PubLangSer.Lang(Langs.Height),
                DataPropertyName = "Height",
                Name = "Height",
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            TGV_Comp.Columns.Add(colHeight);

            var colArea = new DataGridViewTextBoxColumn
            {
                HeaderText = PubLangSer.Lang(Langs.AreaSum),
                DataPropertyName = "Area",
                Name = "Area",
                DefaultCellStyle = CellStyle,
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            TGV_Comp.Columns.Add(colArea);

            var colCalFormula = new DataGridViewTextBoxColumn
            {
                HeaderText = PubLangSer.Lang(Langs.UseCurve),
                DataPropertyName = "CalibrationFormula",
                Name = "CalibrationFormula",
                ReadOnly = true,
                SortMode = DataGridViewColumnSortMode.Automatic
            };
            TGV_Comp.Columns.Add(colCalFormula);

            //如果当前是色谱数据处理，增加一个样品名列
            if (ModuleType == ModulesType.DataProcess)
            {
                // InitUI runs from the constructor, so this column exists only if ModuleType
                // already equals DataProcess when the constructor runs.
                var colSampleName = new DataGridViewTextBoxColumn
                {
                    HeaderText = PubLangSer.Lang(Langs.SampleID),
                    DataPropertyName = "SampleName",
                    Name = "SampleName",
                    ReadOnly = true,
                    SortMode = DataGridViewColumnSortMode.Automatic
                };
                TGV_Comp.Columns.Add(colSampleName);
            }


        }
        /// <summary>
        /// Fills the first seven columns in InitUI order. The samplename argument is not written to
        /// any cell.
        /// </summary>
        TreeGridNode AddNode(Peak peak, string samplename)
        {
            return TGV_Comp.Nodes.Add(new object[] {
                peak.Name, peak.ID,peak.Concentration, peak.TopTime,peak.Height,peak.Area,peak.CalibrationFormula
            });


        }
        /// <summary>
        /// 设置选择的原始历史数据
        /// </summary>
        /// <param name="his"></param>
        public void SetSelHisData(HistoricalConData his)
        {

            // A non-null value replaces both the stored data and its converted dictionary. A null
            // value keeps the old dictionary object but empties it.
            if (his != null)
            {
                this.historicalConData = his;
                DicHisChangeData = HelperComponent.Single.ChangeHistoricalConData(his);

            }
            else
            {
                this.historicalConData = null;
                //clear
                if (DicHisChangeData != null)
                    DicHisChangeData.Clear();

            }
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="selSample"></param>
        /// <param name="peaks"></param>
        public void AddComponentItem(Sample selSample, List<Peak> peaks)
        {
            // Restarted here and paired with WriteSpanTime at the end, so the logged span covers
            // the whole rebuild.
            DuiHelperStopWatch.Restart();
            // Kept as the same list object the caller passed in, so later concentration edits
            // change the caller's Peak objects.
            peakLists = peaks;
            HelperWin.UpdateUI(this.TGV_Comp, () =>
            {
                try
                {
                    Cursor = Cursors.WaitCursor;
                    // Detached so that clearing and refilling rows, which moves the current cell,
                    // doesn't make the chart select peaks. The finally block reattaches it even if
                    // the rebuild throws.
                    TGV_Comp.CurrentCellChanged -= TGV_Comp_CurrentCellChanged;
                    this.SelSample = selSample;
                    int n = peaks.Count;
                    // Mono's grid throws when the current row is removed, which would leave the
                    // old sample's rows in place, so the current cell is dropped first.
                    TGV_Comp.CurrentCell = null;
                    this.TGV_Comp.Nodes.Clear();

                    for (int i = 0; i < n; i++)
                    {
                        Peak peak = peaks[i];
                        // SelSample.Id is taken from the selSample assigned just above, so a null
                        // selSample ends the loop in the catch with no rows added.
                        var node = AddNode(peak, SelSample.Id);
                        // Adds the child rows for a merged name right after its parent row is
                        // created. isBeginEdit is false here, so these writes don't reach
                        // peakLists.
                        this.UpdateComponentItem(peak, node);
                    }
                    //去掉已选中的。
                    TGV_Comp.CurrentCell = null;
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
                finally
                {
                    TGV_Comp.CurrentCellChanged += TGV_Comp_CurrentCellChanged;
                    Cursor = Cursors.Default;
                }
            });
            DuiHelperStopWatch.WriteSpanTime("AddComponentItem");

        }
        /// <summary>
        ///  更新添加的组分
        /// </summary>
        /// <param name="peak">峰值</param>
        /// <param name="node">节点</param>
        public void UpdateComponentItem(Peak peak, TreeGridNode node)
        {
            try
            {
                // Only names with a '+' after the first character count as merged, so "A+B" gets
                // children while "+A" and "A" don't.
                if (peak != null && node != null)
                {
                    //合并组分
                    if (peak.Name.IndexOf('+') > 0)
                    {
                        node.Nodes.Clear();
                        string[] names = peak.Name.Split('+');
                        // Children are split in one of two ways. If a ComponentName entry exists,
                        // each child gets concentration × its ratio ÷ the ratio total; for "A+B"
                        // at 10 with ratios 1 and 3 (total 4), that gives 2.5 and 7.5. Otherwise
                        // each child gets an equal share formatted as text; 10 split two ways is
                        // "5.00".
                        double dblVal = (double)(peak.Concentration);
                        int leg = names.Length;
                        var peakName = peak.Name;
                        ComponentName component = HelperComponent.Single.GetComponentNames(peakName);
                        if (component != null)
                        {

                            if (component.RatioVals != null)
                            {
                                for (int r = 0; r < leg; r++)
                                {
                                    // Each child row copies the parent's peak ID, so a search by
                                    // Id can match a child row as well as its parent.
                                    node.Nodes.Add(new object[] {
                                                                 names[r],peak.ID, dblVal*component.RatioVals[r]/component.RatioTotalVal
                                         });
                                }
                            }

                        }
                        else
                        {

                            for (int r = 0; r < leg; r++)
                            {
                                node.Nodes.Add(new object[] {
                                                                names[r],peak.ID,(dblVal/leg).ToString("f2")
                                           });
                            }
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        public void UpdateComponentName(int index, string peakName, decimal peakConcentration)
        {
            try
            {
                // index is a position among top-level nodes. Callers pass a peak's index in the
                // chromatogram's PeakList, so they depend on the grid rows being in that same
                // order.
                var cell = this.TGV_Comp.Nodes[index].Cells[0] as TreeGridCell;
                if (cell != null)
                {
                    var node = cell.OwningNode;
                    //合并组分
                    if (node.Nodes.Count > 0)
                    {
                        // Old children are always removed first, so renaming a merged peak to a
                        // plain name leaves it with no child rows.
                        node.Nodes.Clear();
                    }
                    if (peakName.IndexOf('+') > 0)
                    {
                        string[] names = peakName.Split('+');
                        /****************组分修改***************/
                        int leg = names.Length;
                        ComponentName component = HelperComponent.Single.GetComponentNames(peakName);
                        if (component != null)
                        {

                            if (component.RatioVals != null)
                            {
                                for (int r = 0; r < leg; r++)
                                {
                                    // Follows the same ratio and equal-split rules as
                                    // UpdateComponentItem. The child's ID comes from the parent
                                    // row's Id cell (column 1).
                                    node.Nodes.Add(new object[] {
                                                            names[r],node.Cells[1].Value,(double)peakConcentration*component.RatioVals[r]/component.RatioTotalVal});
                                }
                            }
                        }
                        else
                        {

                            for (int r = 0; r < leg; r++)
                            {
                                node.Nodes.Add(new object[] {
                                                                names[r],node.Cells[1].Value,(peakConcentration/leg).ToString("f2")
                                                           });
                            }
                        }
                    }
                    // The name is written last, after the children are rebuilt. isBeginEdit is
                    // normally false here, so the CellValueChanged this raises changes nothing.
                    cell.Value = peakName;

                }
                else
                {
                    this.TGV_Comp.Nodes[index].Cells[0].Value = peakName;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        private void TGV_Comp_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {

            try
            {
                //确认是否应用到组分合并。
                if (isBeginEdit)
                {
                    // The name and child nodes are read from the edited row's tree cell, so the
                    // same handler serves the top-level row whose Concentration cell was changed.
                    var cell = this.TGV_Comp.Rows[e.RowIndex].Cells[nameIndex] as TreeGridCell;
                    var Name = string.Format("{0}", cell.Value);
                    if (cell != null)
                    {
                        var node = cell.OwningNode;
                        var val = this.TGV_Comp.Rows[e.RowIndex].Cells[concentrationIndex].Value;
                        // Accepts only values that IsNumber recognises. Anything else shows a
                        // message and puts 0 back in the cell.
                        if (DuiHelperCheck.IsNumber(string.Format("{0}", val)))
                        {
                            double ConVal = Convert.ToDouble(val);
                            if (Name.IndexOf('+') > 0)
                            {
                                ComponentName component = HelperComponent.Single.GetComponentNames(Name);
                                if (component != null)
                                {
                                    int nn = node.Nodes.Count;
                                    // Child concentrations are recomputed from the ratios, so a
                                    // merged row edited to 8 with ratios 1 and 3 gets children 2
                                    // and 6. When no ComponentName entry matches the name, the
                                    // child rows keep their earlier values.
                                    for (int i = 0; i < nn; i++)
                                    {
                                        node.Nodes[i].Cells[concentrationIndex].Value = ConVal * component.RatioVals[i] / component.RatioTotalVal;
                                    }
                                }
                            }
                            // The peak in peakLists is found by the row's Id value.
                            var rowPeakId = string.Format("{0}", this.TGV_Comp.Rows[e.RowIndex].Cells[1].Value);
                            // If no peak matches the row's Id, only the grid changes and peakLists
                            // stays as it was.
                            var rowPeak = peakLists.Find(pk => pk.ID == rowPeakId);
                            if (rowPeak != null)
                                rowPeak.Concentration = Convert.ToDecimal(val);

                        }
                        else
                        {
                            HelperWin.ShowMessage("请输入数字");
                            // Setting the cell raises this handler again while isBeginEdit is
                            // still true, so the nested call sees 0 as a valid number and stores 0
                            // on the matching peak before clearing the flag.
                            TGV_Comp.Rows[e.RowIndex].Cells[concentrationIndex].Value = 0;
                        }
                    }
                    // Clearing here means each arming of isBeginEdit covers exactly one value
                    // change.
                    isBeginEdit = false;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        private void TGV_Comp_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            this.isBeginEdit = true;
            this.BeforeEditConcentration = Convert.ToDouble(this.TGV_Comp.Rows[e.RowIndex].Cells[concentrationIndex].Value);
        }

        private void TGV_Comp_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only a double-click on the Concentration column of a real row starts editing. Header
            // clicks have RowIndex -1.
            if (e.RowIndex > -1 && e.ColumnIndex == concentrationIndex)
            {
                var cell = this.TGV_Comp.Rows[e.RowIndex].Cells[0] as TreeGridCell;
                var Name = string.Format("{0}", cell.Value);
                if (cell != null)
                {
                    TGV_Comp.BeginEdit(true);
                }
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // Every action is skipped while peakLists is null. Each item's Tag string, set in the
            // designer, selects the case.
            if (peakLists != null)
            {
                ToolStripMenuItem item = sender as ToolStripMenuItem;
                switch (item.Tag as string)
                {
                    case "导出全部数据":
                        // Exports every peak in peakLists, copied into a new list first.
                        HelperExport6500.ExportToExel_List(peakLists?.ToList());
                        break;
                    case "导出选择项":
                        ExpoertToExel();
                        break;
                    case "批量修改浓度":
                        BatchModifyConcentration();
                        break;
                    case "加载标样组分名":
                        LoadCompleteNames(ucChromatogram);
                        break;
                    case "组分名及浓度管理":
                        // The form is opened modeless, so the grid is not refreshed when it
                        // closes. Ratio changes made there show up through SetCompleteNamesRatio
                        // or the next rebuild.
                        var frmCompMar = new FrmComponentMar();
                        frmCompMar.Show();
                        break;
                    case "当前样应用组分浓度比例":
                        SetCompleteNamesRatio();
                        break;
                    case "标定处理":
                        ucChromatogram.OpenFrmCalibration();
                        break;
                    case "采用标定":
                        UseCalibration();
                        break;
                    case "组分计算":
                        InverseCalibration();
                        break;
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// 加载标样组分名
        /// </summary>
        /// <param name="ucChromatogram1"></param>
        private void LoadCompleteNames(UCChromatogram ucChromatogram1)
        {
            if (ucChromatogram1 != null && ucChromatogram1.CurrentSample != null && ucChromatogram1.CurrentSample.PeakList != null)
            {
                // This local list shadows the peakLists field. Names are written onto the
                // chromatogram's current sample, not onto the list the grid was built from.
                var peakLists = ucChromatogram1.CurrentSample.PeakList;
                if (peakLists.Count > 0)
                {
                    var CompleteNamesList = HelperComponent.Single.ComponentNameList;
                    if (CompleteNamesList == null || CompleteNamesList.Count == 0)
                    {
                        if (SystemSetting.Default.Language == Applang.CN)
                            HelperWin.ShowMessage("组分名文件加载失败");
                        else
                            HelperWin.ShowMessage("Component name file loading failed!");

                        return;
                    }
                    if (ucChromatogram1.CurrentSample != null)
                    {
                        for (int i = 0; i < peakLists.Count; i++)
                        {

                            var peak = peakLists[i];
                            // Names are assigned by position. With 3 entries in the name list and
                            // 5 peaks, the last two peaks are named "4" and "5", their 1-based
                            // positions.
                            if (i < CompleteNamesList.Count)
                                peak.Name = CompleteNamesList[i].Name;
                            else
                                peak.Name = string.Format("{0}", i + 1);

                            ucChromatogram1.RefreshPeakLabel(peak, peak.Name);
                            // Updates grid row i, so the grid rows must be in the same order as
                            // the current sample's PeakList.
                            this.UpdateComponentName(i, peak.Name, peak.Concentration);
                        }

                    }
                }
            }
        }
        /// <summary>
        /// 设置组分比例
        /// </summary>
        private void SetCompleteNamesRatio()
        {
            if (ucChromatogram != null && ucChromatogram.CurrentSample != null)
            {
                var peakLists = ucChromatogram.CurrentSample.PeakList;
                if (peakLists.Count > 0)
                {

                    for (int i = 0; i < peakLists.Count; i++)
                    {

                        var peak = peakLists[i];
                        // Only merged peaks are rebuilt, so their child rows pick up the current
                        // ratios from HelperComponent.
                        if (peak.Name.IndexOf('+') > -1)
                        {
                            this.UpdateComponentName(i, peak.Name, peak.Concentration);
                        }
                    }

                }
            }
        }


        public void InverseCalibration()
        {
            // A false result only shows a message, and the grid is not refreshed.
            if (!ucChromatogram.IdentifyConcentrationOfSample())
            {
                if (SystemSetting.Default.Language == Applang.CN)
                    HelperWin.ShowMessage("部分组分未识别或未标定");
                else
                    HelperWin.ShowMessage("Some components are not identified or calibrated");
            }
            else
            {
                // The grid is rebuilt only when exactly one sample is loaded. BeginInvoke queues
                // the rebuild to run after the current menu handler returns.
                if (ucChromatogram.CurrentSampleList.Count == 1)
                    this.BeginInvoke(new Action(() =>
                    {
                        Debug.WriteLine("ReflashPeakList");
                        //刷新组分名
                        foreach (var sample in ucChromatogram.CurrentSampleList)
                        {
                            this.AddComponentItem(sample, sample.PeakList);
                        }
                    }));
            }
        }


        private void ExpoertToExel()
        {
            FrmPeakListExportToExel frm = new FrmPeakListExportToExel();
            List<string> peakListStr = new List<string>();
            // A cancelled dialog exports nothing. The chosen items from PeakListStr are exported
            // for SelSample, the sample passed to the last AddComponentItem call.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                peakListStr = frm.PeakListStr;
                HelperExport6500.ExportToExel_List(SelSample, peakListStr);
            }
        }
        /// <summary>
        /// 使用标定
        /// 所有样品，都使用当前样的标定信息，重新计算浓度
        /// </summary>
        public void UseCalibration()
        {

            try
            {
                // A false return and an exception both show the same message. Only the exception
                // is also logged.
                var flag = ucChromatogram.SetAllSampleToCalibration();
                if (!flag)
                {
                    if (SystemSetting.Default.Language == Applang.CN)
                        HelperWin.ShowMessage("采用标定失败!");
                    else
                        HelperWin.ShowMessage("Failed to submit with calibration!");
                }
            }
            catch (Exception ex)
            {
                if (SystemSetting.Default.Language == Applang.CN)
                    HelperWin.ShowMessage("采用标定失败!");
                else
                    HelperWin.ShowMessage("Failed to submit with calibration!");
                DuiHelperLog.WriteLog(ex.ToString());
            }
        }

        /// <summary>
        /// 批量修改浓度
        /// </summary>
        private void BatchModifyConcentration()
        {
            // Needs at least two selected cells. A row with several selected cells is written once
            // for each cell, with the same value every time.
            var cells = this.TGV_Comp.SelectedCells;
            if (cells != null)
            {
                int n = cells.Count;
                if (n > 1)
                {
                    string str = null;
                    if (FrmInputBox.ShowInputBox(PubLangSer.Lang(Langs.Concentration), ref str, null))
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            decimal fInputValue = 0;
                            if (decimal.TryParse(str, out fInputValue))
                            {
                                isBeginEdit = true;
                                for (int i = n - 1; i >= 0; i--)
                                {
                                    var myname = this.TGV_Comp.Rows[cells[i].RowIndex].Cells["Name"].Value;
                                    if (myname != null)
                                    {
                                        // Empty parts are dropped, so a name like "A+" counts as
                                        // one component.
                                        var names = this.TGV_Comp.Rows[cells[i].RowIndex].Cells["Name"].Value.ToString().Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
                                        if (names.Length > 0)
                                        {
                                            if (names.Length > 1)
                                            {
                                                // CellValueChanged clears isBeginEdit after every
                                                // write, so it is set again here for merged rows.
                                                // That lets the write below recompute their child
                                                // rows. Single-name rows after the first skip the
                                                // handler, but their peak is updated directly just
                                                // above.
                                                isBeginEdit = true;
                                            }
                                            var rowPeakId = string.Format("{0}", this.TGV_Comp.Rows[cells[i].RowIndex].Cells["Id"].Value);
                                            var rowPeak = peakLists.Find(pk => pk.ID == rowPeakId);
                                            if (rowPeak != null)
                                                rowPeak.Concentration = fInputValue * names.Length;
                                            var  conCell = this.TGV_Comp.Rows[cells[i].RowIndex].Cells["Concentration"];
                                            conCell.Value = fInputValue * names.Length;
                                        }


                                        Debug.WriteLine(string.Format("{0}_{1}",
                                           this.TGV_Comp.Rows[cells[i].RowIndex].Cells[0].Value,
                                           this.TGV_Comp.Rows[cells[i].RowIndex].Cells[1].Value));
                                    }
                                }
                                isBeginEdit = false;
                            }
                        }
                    }

                }
                else
                {
                    MessageBox.Show("需要选中多条记录!", "提示");
                }
            }

        }

        private void RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                var grid = sender as DataGridView;
                // RowIndex is zero-based, so the first row shows "1".
                var strRowNumber = (e.RowIndex + 1).ToString();
                StringFormat centerFormat = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                // The number is drawn centered in the row header area to the left of the row's
                // cells.
                Rectangle headerBounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
                e.Graphics.DrawString(strRowNumber, Font, SystemBrushes.ControlText, headerBounds, centerFormat);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }

        }

        /// <summary>
        /// 选中单元格改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TGV_Comp_CurrentCellChanged(object sender, EventArgs e)
        {
            if (!this.Disposing)
                if (TGV_Comp.CurrentCell != null)
                {
                    // Child rows carry their parent's ID too, so selecting a child selects the
                    // parent's peak in the chart.
                    var peakid = TGV_Comp.CurrentCell.OwningRow.Cells["ID"].Value;
                    if (peakid != null && ucChromatogram.CurrentSample != null)
                    {
                        var PID = peakid.ToString();
                        // The peak is looked up in the chromatogram's current sample rather than
                        // in peakLists. Rows with no match leave the chart unchanged.
                        var p = ucChromatogram.CurrentSample.PeakList.Find(peak => peak.ID == PID);
                        if( p != null)
                        {
                            ucChromatogram.SelectAndDrawPeakInChart(p);
                        }
                        
                    }
                }
        }

        /// <summary>
        /// 来自色谱柱的选中事件，同步更新列表
        /// </summary>
        /// <param name="p"></param>
        public void UcChromatogram_EvtSelectPeakInChart(Peak p)
        {
            // Detached so that moving the current cell here doesn't select the same peak in the
            // chart again.
            TGV_Comp.CurrentCellChanged -= TGV_Comp_CurrentCellChanged;
            for (int i = 0; i < TGV_Comp.Rows.Count; i++)
            {
                var peakid = TGV_Comp.Rows[i].Cells["ID"].Value;
                // Rows lists visible child rows as well as top-level rows, and children share
                // their parent's ID. The loop stops at the first row with that ID, which is the
                // parent row when it comes before its children.
                if (peakid !=null && peakid.ToString() == p.ID)
                {
                    TGV_Comp.CurrentCell = TGV_Comp.Rows[i].Cells["Name"];
                    break;
                }
            }
            TGV_Comp.CurrentCellChanged += TGV_Comp_CurrentCellChanged;
        }

    }
}
