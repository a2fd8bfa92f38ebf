/*
 * Builds and edits calibration curves that map peak area (x) to concentration (y) for each
 * component held in Common.CalibrationMngr. On load the formula data is read through ToolUtility,
 * then Init rebuilds the chart and binds the component list. Picking a component fills the peak
 * grid and the segment list; picking a segment marks the rows its expression uses, back-calculates
 * their concentrations and draws every segment's curve. The create buttons turn checked rows or
 * whole components into ExpX or ExpX2 expressions through CreateExpressionByCalibrationType. The
 * handlers share currentCalElement and legendCol, and closing the form saves the formula file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;

using System.Windows.Forms.DataVisualization.Charting;

using System.Data;

namespace ChromatogramComponent
{
    /*二元一次：y = Bx+C
     * 二元二次：y = Ax2 + Bx + C
     * */
    internal class FrmCalibration : Form
    {
        /// <summary>
        /// Resolves display text by key; the keys passed to GetString throughout are the Chinese
        /// source strings, so changing a key changes which translation is found.
        /// </summary>
        UILanguage language = new UILanguage("FrmCalibration");
        #region 界面行为&状态&数据源

        /// <summary>
        /// The component picked in cbbElementName, set by cbbElementName_SelectedIndexChanged and
        /// null until then; every edit, draw and grid operation works on this element.
        /// </summary>
        CalibrationElement currentCalElement = null;
        /// <summary>
        /// Text cell of the visible "Legend" legend; it is assigned in InitChart, which must run
        /// before DrawEmptyChart or DrawChart write to it.
        /// </summary>
        LegendCellColumn legendCol = null;
        #endregion
        #region 初始化
        /// <summary>
        /// Applies localized text to the form and the grid headers, then fixes the formula
        /// directory and the default file that btnBackupFile copies.
        /// </summary>
        internal FrmCalibration()
        {
            InitializeComponent();

            language.SetFormUILanguage(this, dgvPeakList);
            // The path is built by plain concatenation, so CalibrationFormulaDir has to end with a
            // path separator for default.fml to land inside it.
            defaultFileDir = Common.CalibrationFormulaDir;
            defaultFilePath = defaultFileDir + "default.fml";
        }
        string defaultFileDir = "";
        string defaultFilePath = "";
        /// <summary>
        /// Loads the formula data before Init, because Init rebinds the component list from
        /// Common.CalibrationMngr.
        /// </summary>
        private void FrmCalibration_Load(object sender, EventArgs e)
        {
            ToolUtility.LoadFormulaFile("");
            Init();

        }
        /// <summary>
        /// Saves on every close, including right after btnDelAllRow has cleared the manager.
        /// </summary>
        private void FrmCalibration_FormClosing(object sender, FormClosingEventArgs e)
        {
            ToolUtility.SaveFormulaFile(true, "");
        }
        /// <summary>
        /// msgType has no effect on the display; every message goes to a plain MessageBox.
        /// </summary>
        private void PopUpMsg(string msg, EmMsgType msgType = EmMsgType.Err)
        {
            MessageBox.Show(msg);
        }
        /// <summary>
        /// Appends the manager's Memo to the title in brackets and copies it into the backup name
        /// box; when Memo is empty the box keeps its current text.
        /// </summary>
        private void SetFrmText()
        {
            Text = language.GetString("标定");

            if (!string.IsNullOrEmpty(Common.CalibrationMngr.Memo))
            {
                Text += " [" + Common.CalibrationMngr.Memo + "]";
                txtBackupFilename.Text = Common.CalibrationMngr.Memo;
            }
        }
        /// <summary>
        /// InitChart comes first so legendCol exists; setting cbbCType to index 0 runs
        /// cbbCType_SelectedIndexChanged, which enables ckbForceZero after the designer left it
        /// disabled.
        /// </summary>
        private void Init()
        {
            InitChart();
            cbbCType.SelectedIndex = 0;
            BindElementNameCombbox();
            SetFrmText();
        }
        /// <summary>
        /// Discards the chart area, legend and series made in InitializeComponent and builds the
        /// layout the drawing code relies on: one point series named "Points", an area named
        /// "ChartArea" with both axes starting at 0, and two legends.
        /// </summary>
        private void InitChart()
        {
            chart1.Series.Clear();
            chart1.ChartAreas.Clear();
            chart1.Legends.Clear();
            //Raw
            Series rawBlankSeries = new Series("Points");
            rawBlankSeries.ChartType = SeriesChartType.Point;
            rawBlankSeries.MarkerStyle = MarkerStyle.Cross;
            rawBlankSeries.Legend = "Legend";
            chart1.Series.Add(rawBlankSeries);

            ChartArea area = new ChartArea("ChartArea");
            area.AxisX.MajorGrid.Enabled = true;
            area.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
            area.AxisX.MajorGrid.LineColor = Color.LightGray;
            area.AxisX.Minimum = 0;
            area.AxisX.Crossing = 0;
            area.AxisX.Title = language.GetString("峰面积") + "(x)";
            area.AxisX.TitleFont = this.Font;
            area.AxisX.TitleAlignment = StringAlignment.Far;
            area.AxisY.MajorGrid.Enabled = true;
            area.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
            area.AxisY.MajorGrid.LineColor = Color.LightGray;
            area.AxisY.Minimum = 0;
            area.AxisY.Crossing = 0;
            area.AxisY.Title = language.GetString("浓度") + "(y)";
            area.AxisY.TitleFont = this.Font;
            area.AxisY.TitleAlignment = StringAlignment.Far;
            chart1.ChartAreas.Add(area);

            Legend legend = new Legend("Legend");
            legend.DockedToChartArea = "ChartArea";
            legend.IsDockedInsideChartArea = false;
            legend.Docking = Docking.Top;
            legend.Alignment = StringAlignment.Center;
            legend.TextWrapThreshold = 0;

            // This local shadows the field of the same name; it is stored into the field a few
            // lines below.
            LegendCellColumn legendCol = new LegendCellColumn();
            legendCol.Text = "";
            legendCol.ColumnType = LegendCellColumnType.Text;
            legendCol.Font = new Font("宋体", 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            legendCol.ForeColor = Color.Blue;
            legend.CellColumns.Add(legendCol);
            this.legendCol = legendCol;
            chart1.Legends.Add(legend);

            // Curve series are attached to this disabled legend, so only the "Points" series
            // produces a legend entry.
            legend = new Legend("None");
            legend.Enabled = false;
            chart1.Legends.Add(legend);

            DrawEmptyChart();
        }
        /// <summary>
        /// Clears the grid and unbinds the segment list before binding a snapshot of the component
        /// names, so no stale rows or segments stay from a previous component.
        /// </summary>
        private void BindElementNameCombbox()
        {
            dgvPeakList.Rows.Clear();
            cbbSegment.DataSource = null;
            cbbElementName.DataSource = Common.CalibrationMngr.CalElementDic.Keys.ToList<string>();
        }
        /// <summary>
        /// With runEvent false the segment handler is detached while the data source changes, so
        /// rebinding does not recalculate the grid or redraw; it is reattached at the end.
        /// </summary>
        private void BindLevelCombbox(bool runEvent)
        {
            if(runEvent == false)
                this.cbbSegment.SelectedIndexChanged -= cbbLevel_SelectedIndexChanged;

            if (currentCalElement != null && currentCalElement.ExpressionList.Count > 0)
            {
                // Displays read "段1", "段2" and so on, localized, while each value is the
                // expression string; cbbLevel_SelectedIndexChanged parses the number back out of
                // the display text, so the two must stay in step.
                object[] displays = new object[currentCalElement.ExpressionList.Count];
                object[] values = new object[currentCalElement.ExpressionList.Count];
                for (int i = 0; i < currentCalElement.ExpressionList.Count; i++)
                {
                    displays[i] = language.GetString("段") + (i + 1);
                    values[i] = currentCalElement.ExpressionList[i].Expression;
                }
                ToolUtility.BindCombbox(this.cbbSegment, displays, values);
            }
            else
            {
                this.cbbSegment.DataSource = null;
                DrawEmptyChart();
            }
            if (runEvent == false)
                this.cbbSegment.SelectedIndexChanged += cbbLevel_SelectedIndexChanged;
        }
        /// <summary>
        /// Keeps only the "Points" series, dropping all curve series, and leaves it holding a
        /// single point whose marker size is 0, so nothing is marked; the legend text is cleared.
        /// </summary>
        private void DrawEmptyChart()
        {
            Series rawBlankSeries = chart1.Series["Points"];
            chart1.Series.Clear();
            chart1.Series.Add(rawBlankSeries);
            rawBlankSeries.Points.Clear();
            rawBlankSeries.Points.AddXY(1600000, 10);
            rawBlankSeries.Points[0].MarkerSize = 0;
            legendCol.Text = string.Empty;
        }
        /// <summary>
        /// Redraws the whole element: gray points for every peak of every segment, red for the
        /// peaks of currentExpression, and one sampled line per segment, with the current one in
        /// blue. Any exception is reported through PopUpMsg, and the chart keeps whatever had been
        /// drawn by then.
        /// </summary>
        private void DrawChart(CalibrationExpression currentExpression)
        {
            try
            {
                decimal areaMin = decimal.MaxValue;
                decimal areaMax = decimal.MinValue;
                Series rawSeries = chart1.Series["Points"];
                chart1.Series.Clear();
                chart1.Series.Add(rawSeries);
                rawSeries.Points.Clear();
                // Points are matched by concentration (their Y value), so a peak shared by several
                // segments is plotted and labelled once; the area range is widened only by
                // segments that have peaks.
                currentCalElement.ExpressionList.ForEach(e =>
                {
                    for (int i = 0; i < e.PeakDic.Count; i++)
                    {
                        Peak p = e.PeakDic.Values.ToList()[i];
                        DataPoint dp = null;
                        if (rawSeries.Points.Count > 0)
                        {
                            dp = rawSeries.Points.FindByValue((double)p.Concentration, "Y");
                        }
                        if (dp == null)
                        {
                            rawSeries.Points.AddXY(p.Area, p.Concentration);
                            dp = rawSeries.Points[rawSeries.Points.Count - 1];
                            dp.MarkerSize = 8;
                            dp.Label = "x: " + p.Area.ToString("0") + "\ny: " + p.Concentration;
                        }
                        dp.MarkerColor = Color.Gray;
                        dp.LabelForeColor = Color.Gray;

                        if (e.AreaRangeMin < areaMin)
                        {
                            areaMin = e.AreaRangeMin;
                        }
                        if (e.AreaRangeMax > areaMax)
                        {
                            areaMax = e.AreaRangeMax;
                        }
                    }
                });
                // Every peak of the current expression is looked up by the same Y value, so it
                // must already have been plotted in the pass above.
                for (int i = 0; i < currentExpression.PeakDic.Count; i++)
                {
                    Peak p = currentExpression.PeakDic.Values.ToList()[i];
                    DataPoint dpMark = rawSeries.Points.FindByValue((double)p.Concentration, "Y");
                    dpMark.MarkerColor = Color.Red;
                    dpMark.LabelForeColor = Color.Red;
                }
                // All curves share one step, a fiftieth of the overall area range; for example, a
                // range of 0 to 1000 gives 20, so a segment whose peaks span 100 to 400 is sampled
                // at 100, 120, …, 380 and then at 400.
                decimal areaStep = (areaMax - areaMin) / 50;
                currentCalElement.ExpressionList.ForEach(e =>
                {
                    Series series = new Series(e.Expression);
                    series.ChartType = SeriesChartType.FastLine;
                    series.Color = e.Expression == currentExpression.Expression ? Color.Blue : Color.Gray;
                    series.Legend = "None";
                    chart1.Series.Add(series);
                    List<Peak> pList = e.PeakDic.Values.ToList<Peak>();
                    // A segment with fewer than two peaks gets an empty series; the x values run
                    // between its lowest and highest peak area, so curves are never extrapolated.
                    if (pList.Count > 1)
                    {
                        pList.Sort((p1, p2) => p1.Area.CompareTo(p2.Area));
                        decimal y = 0;
                        for (decimal x = pList[0].Area; x < pList[pList.Count - 1].Area; x += areaStep)
                        {
                            y = e.GetYByFormula(x);
                            series.Points.AddXY(x, y);
                        }
                        // The loop stops below the largest area, so the end point is added
                        // explicitly to close the curve.
                        decimal lastX = pList[pList.Count - 1].Area;
                        y = e.GetYByFormula(lastX);
                        series.Points.AddXY(lastX, y);
                    }
                });

                legendCol.Text = currentExpression.Expression + "\\n" + currentExpression.R2;
            }
            catch (Exception ex)
            {
                PopUpMsg(language.GetString("标定曲线计算错误请确认数据正确性") + " " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the component name as the dictionary key and fills the grid in ascending
        /// concentration with every row unchecked; concentration acts as the row key, because the
        /// other handlers map rows back to peaks through AllPeakDic[concentration].
        /// </summary>
        private void cbbElementName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbbElementName.Items.Count > 0 && cbbElementName.SelectedValue != null )
            {
                string eleName = cbbElementName.Text;
                currentCalElement = Common.CalibrationMngr.CalElementDic[eleName];
                dgvPeakList.Rows.Clear();

                List<Peak> pList = currentCalElement.AllPeakDic.Values.ToList<Peak>();
                pList.Sort((p1, p2) => p1.Concentration.CompareTo(p2.Concentration));
                pList.ForEach(p =>
                {
                    int rowIndex = dgvPeakList.Rows.Add();
                    DataGridViewRow currentRow = dgvPeakList.Rows[rowIndex];
                    currentRow.Cells["Concentration"].Value = p.Concentration;
                    currentRow.Cells["Area"].Value = p.Area;
                    currentRow.Cells["TopTime"].Value = p.TopTimeStr;
                    currentRow.Cells["CheckFlg"].Value = false;
                    currentRow.Cells["SampleId"].Value = p.SampleId;
                });

                // Rebinds with events on, so the segment handler runs for the resulting selection
                // and refreshes the grid and the chart.
                BindLevelCombbox(true);

            }
        }
        #endregion
        /// <summary>
        /// Recovers the segment index from the display text, for example "段2" → "2" → index 1, then
        /// syncs the curve type and force-zero box to the expression.
        /// </summary>
        private void cbbLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbbSegment.Items.Count > 0 && cbbSegment.SelectedValue != null )
            {
                int indexOfLevel = int.Parse(cbbSegment.Text.Replace(language.GetString("段"), "")) - 1;
                CalibrationExpression currentExpression = currentCalElement.ExpressionList[indexOfLevel];

                // Changing cbbCType here also runs its handler, so ckbForceZero is enabled or
                // disabled to match the expression type.
                cbbCType.SelectedIndex = 0;
                if (currentExpression is ExpX)
                {
                    cbbCType.SelectedIndex = 0;
                    ckbForceZero.Checked = (currentExpression as ExpX).ForceZero;
                }
                else if (currentExpression is ExpX2)
                {
                    cbbCType.SelectedIndex = 1;
                }

                // Rows whose concentration is a key of the expression's PeakDic are checked and
                // back-calculated; all other rows are unchecked and their result cells blanked.
                for (int i = 0; i < dgvPeakList.Rows.Count; i++)
                {
                    decimal conInRow = decimal.Parse(dgvPeakList.Rows[i].Cells["Concentration"].Value.ToString());
                    if (currentExpression.PeakDic.ContainsKey(conInRow))
                    {
                        dgvPeakList.Rows[i].Cells["CheckFlg"].Value = true;
                        dgvPeakList.Rows[i].Cells["ConcentrationCalc"].Value = "-";
                        dgvPeakList.Rows[i].Cells["ConcentrationOffset"].Value = "-";
                        var  y = currentExpression.GetYByFormula(decimal.Parse(dgvPeakList.Rows[i].Cells["Area"].Value.ToString()));
                        // A result that is not positive leaves "-" in both result cells.
                        if (y > 0)
                        {
                            dgvPeakList.Rows[i].Cells["ConcentrationCalc"].Value = y;
                            if (conInRow > 0)
                            {
                                // Relative error in percent; for example, a row at 10 whose area
                                // back-calculates to 10.5 shows "5.0%", while an error that rounds
                                // to 0.0 stays "-".
                                decimal offset = (y - conInRow) * 100 / conInRow;
                                if (offset.ToString("0.0") != "0.0")
                                {
                                    dgvPeakList.Rows[i].Cells["ConcentrationOffset"].Value = offset.ToString("0.0") + "%";
                                }
                            }
                        }
                    }
                    else
                    {
                        dgvPeakList.Rows[i].Cells["CheckFlg"].Value = false;
                        dgvPeakList.Rows[i].Cells["ConcentrationCalc"].Value = "";
                        dgvPeakList.Rows[i].Cells["ConcentrationOffset"].Value = "";
                    }
                }
                DrawChart(currentExpression);
            }
        }

        /// <summary>
        /// Force-through-zero applies only to the linear type; disabling the box leaves its checked
        /// state alone, so the create handlers test Enabled as well as Checked.
        /// </summary>
        private void cbbCType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ckbForceZero.Enabled = cbbCType.SelectedIndex == 0;
        }

        /// <summary>
        /// Builds one expression for the current component from the checked rows and adds it as a
        /// segment, replacing overlapping segments if the user agrees.
        /// </summary>
        private void btnCreateLine_Click(object sender, EventArgs e)
        {
            if (currentCalElement != null && currentCalElement.AllPeakDic.Count > 0)
            {
                EmCalibrationType ctype = EmCalibrationType.X;
                if (cbbCType.SelectedIndex == 1)
                {
                    ctype = EmCalibrationType.X2;
                }

                // Force zero counts only when the linear type is chosen and the box is both
                // enabled and checked.
                bool forceZero = ctype == EmCalibrationType.X && ckbForceZero.Enabled && ckbForceZero.Checked;
                bool hadForceZero = false;
                List<Peak> peakSelectList = new List<Peak>();
                for (int i = 0; i < dgvPeakList.Rows.Count; i++)
                {
                    bool cks = bool.Parse(dgvPeakList.Rows[i].Cells["CheckFlg"].Value.ToString());
                    if (cks)
                    {
                        decimal con = decimal.Parse(dgvPeakList.Rows[i].Cells["Concentration"].Value.ToString());
                        // In force-zero mode the first checked row, which is the lowest checked
                        // concentration because of the grid order, is paired with an extra Peak
                        // built from the component name; every later checked row is unchecked, and
                        // the notice appears once per click.
                        if (forceZero)
                        {
                            if (peakSelectList.Count == 0)
                            {
                                peakSelectList.Add(currentCalElement.AllPeakDic[con]);
                                peakSelectList.Add(new Peak("", cbbElementName.Text));
                            }
                            else
                            {
                                if (!hadForceZero)
                                {
                                    hadForceZero = true;
                                    PopUpMsg(language.GetString("标线强制过零时系统自动仅选择第一条勾选数据用于校正"));
                                }
                                dgvPeakList.Rows[i].Cells["CheckFlg"].Value = false;
                            }
                        }
                        else
                        {
                            peakSelectList.Add(currentCalElement.AllPeakDic[con]);
                        }
                    }
                }
                string msgErr = "";
                CalibrationExpression calExpression = this.CreateExpressionByCalibrationType(ctype, peakSelectList, forceZero, out msgErr);
                // Any error from creation stops here, before the element is changed; any rows
                // already unchecked stay unchecked.
                if (!string.IsNullOrEmpty(msgErr))
                {
                    PopUpMsg(msgErr);
                    return;
                }

                // Answering No leaves the element untouched; Yes removes the overlapping segments
                // before the new one is added.
                List<CalibrationExpression> overlapCaliExpressions = currentCalElement.GetOverLapExpressions(calExpression);
                if (overlapCaliExpressions != null && overlapCaliExpressions.Count > 0)
                {
                    if (MessageBox.Show(language.GetString("标定峰面积区间重复是否覆盖"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                    currentCalElement.RemoveExpressionRange(overlapCaliExpressions);
                }
                currentCalElement.AddExpression(calExpression);
                // Rebinding with events on and then selecting the new expression by its string
                // value refreshes the grid for it; DrawChart then draws it as the current segment.
                BindLevelCombbox(true);
                cbbSegment.SelectedValue = calExpression.Expression;
                DrawChart(calExpression);
            }
        }
        /// <summary>
        /// Toggles the selection: if any row is checked all are unchecked, otherwise all are
        /// checked.
        /// </summary>
        private void btnChangeAllSelected_Click(object sender, EventArgs e)
        {
            bool hasSelected = false;
            for (int i = 0; i < dgvPeakList.Rows.Count; i++)
            {
                if (bool.Parse(dgvPeakList.Rows[i].Cells["CheckFlg"].Value.ToString()))
                {
                    hasSelected = true;
                    break;
                }
            }
            for (int i = 0; i < dgvPeakList.Rows.Count; i++)
            {
                dgvPeakList.Rows[i].Cells["CheckFlg"].Value = !hasSelected;
            }
            // Unchecks force zero, because with it on btnCreateLine would keep only the first
            // checked row and drop the rest.
            if (ckbForceZero.Enabled && ckbForceZero.Checked)
            {
                ckbForceZero.Checked = false;
            }
        }
        /// <summary>
        /// After confirmation removes every segment of the current component only and blanks the
        /// result columns; its peaks are kept.
        /// </summary>
        private void btnClearLevel_Click(object sender, EventArgs e)
        {
            if (currentCalElement != null && currentCalElement.AllPeakDic.Count > 0 && currentCalElement.ExpressionList.Count > 0)
            {
                if (MessageBox.Show(language.GetString("现有标定分段将清除确认继续"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    for (int i = 0; i < dgvPeakList.Rows.Count; i++)
                    {
                        dgvPeakList.Rows[i].Cells["CheckFlg"].Value = false;
                        dgvPeakList.Rows[i].Cells["ConcentrationCalc"].Value = "";
                        dgvPeakList.Rows[i].Cells["ConcentrationOffset"].Value = "";
                    }
                    currentCalElement.ExpressionList.Clear();
                    // Rebinding with events off and an empty list unbinds the segment box and
                    // draws the empty chart without running the segment handler.
                    BindLevelCombbox(false);
                }
            }
        }
        /// <summary>
        /// 按规则创建标定曲线
        /// </summary>
        private CalibrationExpression CreateExpressionByCalibrationType(EmCalibrationType ctype, List<Peak> peakList, bool forceZero, out string errMsg)
        {
            CalibrationExpression expression = null;
            errMsg = "";
            if (peakList.Count == 0)
            {
                errMsg = string.Format(language.GetString("请选择条以上用于校正的数据"), 1);
                return expression;
            }
            if (ctype == EmCalibrationType.X)
            {
                if (!forceZero && peakList.Count <= 1)
                {
                    errMsg = string.Format(language.GetString("请选择条以上用于校正的数据"), 2);
                    return expression;
                }
                expression = new ExpX(peakList, forceZero);
            }
            else if (ctype == EmCalibrationType.X2)
            {
                if (!(peakList.Count > 2))
                {
                    errMsg = string.Format(language.GetString("请选择条以上用于校正的数据"), 3);
                    return expression;
                }
                expression = new ExpX2(peakList);
            }
            if (expression != null && !expression.Valid)
            {
                errMsg = language.GetString("标定曲线计算错误");
                expression = null;
            }
            return expression;
        }
        //批量给未确定标定分段区间的标定组分生成直线
        private void btnCreateAll_Click(object sender, EventArgs e)
        {
            if (cbbElementName.Items.Count <= 0) return;
            DialogResult dr = MessageBox.Show(language.GetString("准备一键生成所有组分的标线已有标线的组分是否跳过"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNoCancel);
            if (dr == DialogResult.Cancel) return;            
            EmCalibrationType ctype = EmCalibrationType.X;
            if (cbbCType.SelectedIndex == 1)
            {
                ctype = EmCalibrationType.X2;
            }
            bool forceZero = ctype == EmCalibrationType.X && ckbForceZero.Enabled && ckbForceZero.Checked;
            foreach (CalibrationElement ce in Common.CalibrationMngr.CalElementDic.Values)
            {
                if (dr == DialogResult.Yes)
                {
                    //已经存在标线就跳过
                    if (ce.ExpressionList.Count > 0)
                    {                      
                        continue;
                    }
                }

                List<Peak> allList = ce.AllPeakDic.Values.ToList<Peak>();
                List<Peak> pList = new List<Peak>();
                // Without force zero pList stays empty, so the first creation call always fails
                // and only the all-peaks expression can be added.
                if (forceZero && allList.Count > 0)
                {
                    pList.Add(new Peak("", ce.ElementName));
                    allList.Sort((p1, p2) => p1.Concentration.CompareTo(p2.Concentration));
                    pList.Add(allList[0]);
                }
                CalibrationExpression newExpression = null;
                CalibrationExpression newExpression1 = null;
                string errMsg = "";
                // errMsg is overwritten by the second call and never shown, so failures are
                // silent; a component for which both calls fail keeps its existing segments.
                newExpression = this.CreateExpressionByCalibrationType(ctype, pList, forceZero, out errMsg);
                newExpression1 = this.CreateExpressionByCalibrationType(ctype, allList, false, out errMsg);

                if (newExpression != null || newExpression1 != null)
                {
                    ce.ExpressionList.Clear();
                    if(newExpression != null)
                        ce.AddExpression(newExpression);
                    if(newExpression1 != null)
                        ce.AddExpression(newExpression1);
                    
                }
            }
            // Passing through -1 makes the next assignment a real change, so the component handler
            // runs and refreshes the grid even when index 0 was already selected.
            cbbElementName.SelectedIndex = -1;
            cbbElementName.SelectedIndex = 0;
        }
       
        #region dgvPeakList
        /// <summary>
        /// Deletes the peaks of the selected rows from the current component, by concentration, and
        /// then rebuilds the view; with full-row selection every cell of a row carries the same
        /// concentration.
        /// </summary>
        private void btnDelRow_Click(object sender, EventArgs e)
        {
            if (currentCalElement != null && currentCalElement.AllPeakDic.Count > 0 && dgvPeakList.SelectedCells.Count > 0)
            {
                if (MessageBox.Show(language.GetString("选中的校正行以及关联的标定曲线将删除确认继续"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    for (int i = 0; i < dgvPeakList.SelectedCells.Count; i++)
                    {
                        int rindex = dgvPeakList.SelectedCells[i].RowIndex;
                        decimal con = decimal.Parse(dgvPeakList.Rows[rindex].Cells["Concentration"].Value.ToString());
                        currentCalElement.DelPeakByConcentration(con);
                    }
                    // A component left with no peaks is removed from the manager and the component
                    // list is rebound.
                    if (currentCalElement.AllPeakDic.Count <= 0)
                    {
                        Common.CalibrationMngr.CalElementDic.Remove(currentCalElement.ElementName);
                        BindElementNameCombbox();
                    }
                    else
                    {
                        // Reselecting the same component through -1 rebuilds the grid and
                        // segments; the previous segment is then restored by its expression
                        // string, or the first segment is chosen if that expression no longer
                        // exists.
                        object objLvl = cbbSegment.SelectedValue;
                        int eleIndex = cbbElementName.SelectedIndex;
                        cbbElementName.SelectedIndex = -1;
                        cbbElementName.SelectedIndex = eleIndex;
                        cbbSegment.SelectedValue = objLvl;
                        if (cbbSegment.SelectedValue == null && cbbSegment.Items.Count > 0)
                        {
                            cbbSegment.SelectedIndex = 0;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Clears the whole manager, every component and not only the current one, then closes the
        /// form, which triggers the save in FrmCalibration_FormClosing.
        /// </summary>
        private void btnDelAllRow_Click(object sender, EventArgs e)
        {
            if (currentCalElement != null && currentCalElement.AllPeakDic.Count > 0)
            {
                if (MessageBox.Show(language.GetString("所有标定组分以及关联的标定曲线将清空确认继续"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Common.CalibrationMngr.Clear();
                    this.Close();
                }
            }
        }
        #endregion

        /// <summary>
        /// After a successful load Init rebuilds the chart, the component list and the title from
        /// the new data.
        /// </summary>
        private void btnLoadFormulaFile_Click(object sender, EventArgs e)
        {
            openFileDialog1.Multiselect = false;
            openFileDialog1.Filter = language.GetString("标线文件") + "|*.fml|*.*|*.*";

            openFileDialog1.InitialDirectory = defaultFileDir;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (ToolUtility.LoadFormulaFile(openFileDialog1.FileName))
                {
                    Init();
                }
            }
        }

        /// <summary>
        /// Saves the current state to the default file first, then copies that file to
        /// "&lt;name&gt;.fml" in the formula directory. Every ".fml" inside the typed name is
        /// removed, so "run1.fml" becomes "run1".
        /// </summary>
        private void btnBackupFile_Click(object sender, EventArgs e)
        {
            try
            {
                ToolUtility.SaveFormulaFile(true, "");
                string fileName = txtBackupFilename.Text.Replace(".fml", "");
                if (!ToolUtility.IsFileNameValid(fileName))
                {
                    MessageBox.Show(language.GetString("文件名称不合法"));
                    txtBackupFilename.Focus();
                    txtBackupFilename.SelectAll();
                    return;
                }
                string backupDir = defaultFileDir;
                string newFilePath = backupDir + fileName + ".fml";
                // An existing target is deleted after confirmation, because File.Copy without the
                // overwrite flag throws when the target exists.
                if (File.Exists(newFilePath))
                {
                    if (System.Windows.Forms.MessageBox.Show(fileName + ".fml " + language.GetString("文件已存在是否覆盖"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo) == DialogResult.No)
                        return;
                    File.Delete(newFilePath);
                }
                Common.CalibrationMngr.Memo = fileName;
                SetFrmText();
                // Polls every 100 ms until FileSerializer reports no asynchronous save in
                // progress, so the copy does not start while the default file is being written.
                while (FileSerializer.IsAsyncSaving)
                {
                    System.Threading.Thread.Sleep(100);
                }
                File.Copy(defaultFilePath, newFilePath);
                MessageBox.Show(language.GetString("文件备份完成参看下列文件") + ": \n\n" + newFilePath, "");
            }
            catch (Exception rEx)
            {
                MessageBox.Show(language.GetString("标线文件备份失败") + " " + rEx.Message);
            }

        }

        /// <summary>
        /// Reuses an open window by matching Application.OpenForms against the form Name
        /// "FrmRecogniseSetting"; otherwise it opens a new modeless one centred on this form.
        /// </summary>
        private void btnRecognise_Click(object sender, EventArgs e)
        {
            Form form = Application.OpenForms["FrmRecogniseSetting"];
            if (form == null)
            {
                new FrmRecogniseSetting()
                {
                    Font = this.Font,
                    StartPosition = FormStartPosition.CenterParent,
                }.Show();
            }
            else
            {
                form.WindowState = FormWindowState.Normal;
                form.Focus();
            }
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// Designer container, released in Dispose together with the form.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The chart area, legend and series made here are replaced by InitChart
        /// at load, and the grid column Names are the keys used in every Cells["…"] lookup above.
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            Series series1 = new Series();
            DataGridViewCellStyle areaCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle concentrationCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle concentrationCalcCellStyle = new DataGridViewCellStyle();
            this.pnlTop = new Panel();
            this.chart1 = new Chart();
            this.pnlBottom = new Panel();
            this.pnlRight = new Panel();
            this.dgvPeakList = new DataGridView();
            this.CheckFlg = new DataGridViewCheckBoxColumn();
            this.TopTime = new DataGridViewTextBoxColumn();
            this.Area = new DataGridViewTextBoxColumn();
            this.Concentration = new DataGridViewTextBoxColumn();
            this.ConcentrationCalc = new DataGridViewTextBoxColumn();
            this.ConcentrationOffset = new DataGridViewTextBoxColumn();
            this.SampleId = new DataGridViewTextBoxColumn();
            this.pnlLeft = new Panel();
            this.gbBatchProcess = new GroupBox();
            this.btnDelAllRow = new Button();
            this.btnChangeAllSelected = new Button();
            this.btnDelRow = new Button();
            this.gbFileProcess = new GroupBox();
            this.txtBackupFilename = new TextBox();
            this.lblBackupFilename = new Label();
            this.btnLoadFormulaFile = new Button();
            this.btnBackupFile = new Button();
            this.gbCurveProcess = new GroupBox();
            this.ckbForceZero = new CheckBox();
            this.btnRecognise = new Button();
            this.btnCreateAll = new Button();
            this.cbbCType = new ComboBox();
            this.cbbElementName = new ComboBox();
            this.lblCType = new Label();
            this.lblElementName = new Label();
            this.btnCreateLine = new Button();
            this.lblSegment = new Label();
            this.cbbSegment = new ComboBox();
            this.btnClearLevel = new Button();
            this.openFileDialog1 = new OpenFileDialog();
            this.pnlTop.SuspendLayout();
            ((ISupportInitialize)(this.chart1)).BeginInit();
            this.pnlBottom.SuspendLayout();
            this.pnlRight.SuspendLayout();
            ((ISupportInitialize)(this.dgvPeakList)).BeginInit();
            this.pnlLeft.SuspendLayout();
            this.gbBatchProcess.SuspendLayout();
            this.gbFileProcess.SuspendLayout();
            this.gbCurveProcess.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.BorderStyle = BorderStyle.Fixed3D;
            this.pnlTop.Controls.Add(this.chart1);
            this.pnlTop.Dock = DockStyle.Fill;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(1130, 365);
            this.pnlTop.TabIndex = 0;
            // 
            // chart1
            // 
            chartArea1.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chartArea1.AxisX.MajorGrid.Enabled = false;
            chartArea1.AxisX.MajorTickMark.TickMarkStyle = TickMarkStyle.InsideArea;
            chartArea1.AxisX.ScaleBreakStyle.StartFromZero = StartFromZero.Yes;
            chartArea1.AxisY.MajorGrid.Enabled = false;
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            this.chart1.Dock = DockStyle.Fill;
            legend1.Enabled = false;
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new Point(0, 0);
            this.chart1.Margin = new Padding(0);
            this.chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = SeriesChartType.Point;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            series1.YValueType = ChartValueType.Single;
            this.chart1.Series.Add(series1);
            this.chart1.Size = new Size(1126, 361);
            this.chart1.TabIndex = 5;
            this.chart1.Text = "chart1";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.pnlRight);
            this.pnlBottom.Controls.Add(this.pnlLeft);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Location = new Point(0, 365);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new Size(1130, 297);
            this.pnlBottom.TabIndex = 1;
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.dgvPeakList);
            this.pnlRight.Dock = DockStyle.Fill;
            this.pnlRight.Location = new Point(453, 0);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new Size(677, 297);
            this.pnlRight.TabIndex = 1;
            // 
            // dgvPeakList
            // 
            this.dgvPeakList.AllowUserToAddRows = false;
            this.dgvPeakList.AllowUserToDeleteRows = false;
            this.dgvPeakList.AllowUserToResizeRows = false;
            this.dgvPeakList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgvPeakList.BackgroundColor = Color.White;
            this.dgvPeakList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPeakList.Columns.AddRange(new DataGridViewColumn[] {
            this.CheckFlg,
            this.TopTime,
            this.Area,
            this.Concentration,
            this.ConcentrationCalc,
            this.ConcentrationOffset,
            this.SampleId});
            this.dgvPeakList.Dock = DockStyle.Fill;
            this.dgvPeakList.Location = new Point(0, 0);
            this.dgvPeakList.Name = "dgvPeakList";
            this.dgvPeakList.RowHeadersVisible = false;
            this.dgvPeakList.RowTemplate.Height = 23;
            this.dgvPeakList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvPeakList.Size = new Size(677, 297);
            this.dgvPeakList.TabIndex = 0;
            // 
            // CheckFlg
            // 
            this.CheckFlg.HeaderText = "校正";
            this.CheckFlg.Name = "CheckFlg";
            this.CheckFlg.Resizable = DataGridViewTriState.False;
            this.CheckFlg.Width = 50;
            // 
            // TopTime
            // 
            this.TopTime.HeaderText = "保留时间(min)";
            this.TopTime.Name = "TopTime";
            this.TopTime.ReadOnly = true;
            this.TopTime.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Area
            // 
            areaCellStyle.Format = "N0";
            areaCellStyle.NullValue = "0";
            this.Area.DefaultCellStyle = areaCellStyle;
            this.Area.HeaderText = "峰面积";
            this.Area.Name = "Area";
            this.Area.ReadOnly = true;
            this.Area.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Concentration
            // 
            concentrationCellStyle.Format = "N2";
            concentrationCellStyle.NullValue = "0";
            this.Concentration.DefaultCellStyle = concentrationCellStyle;
            this.Concentration.HeaderText = "浓度";
            this.Concentration.Name = "Concentration";
            this.Concentration.ReadOnly = true;
            this.Concentration.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ConcentrationCalc
            // 
            concentrationCalcCellStyle.Format = "N2";
            concentrationCalcCellStyle.NullValue = "0";
            this.ConcentrationCalc.DefaultCellStyle = concentrationCalcCellStyle;
            this.ConcentrationCalc.HeaderText = "反算浓度";
            this.ConcentrationCalc.Name = "ConcentrationCalc";
            this.ConcentrationCalc.ReadOnly = true;
            this.ConcentrationCalc.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ConcentrationOffset
            // 
            this.ConcentrationOffset.HeaderText = "浓度偏差";
            this.ConcentrationOffset.Name = "ConcentrationOffset";
            this.ConcentrationOffset.ReadOnly = true;
            this.ConcentrationOffset.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // SampleId
            // 
            this.SampleId.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.SampleId.HeaderText = "所属样品编号";
            this.SampleId.Name = "SampleId";
            this.SampleId.ReadOnly = true;
            this.SampleId.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.gbBatchProcess);
            this.pnlLeft.Controls.Add(this.gbFileProcess);
            this.pnlLeft.Controls.Add(this.gbCurveProcess);
            this.pnlLeft.Dock = DockStyle.Left;
            this.pnlLeft.Location = new Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new Size(453, 297);
            this.pnlLeft.TabIndex = 0;
            // 
            // gbBatchProcess
            // 
            this.gbBatchProcess.Controls.Add(this.btnDelAllRow);
            this.gbBatchProcess.Controls.Add(this.btnChangeAllSelected);
            this.gbBatchProcess.Controls.Add(this.btnDelRow);
            this.gbBatchProcess.Font = new Font("宋体", 9F);
            this.gbBatchProcess.Location = new Point(328, 9);
            this.gbBatchProcess.Name = "gbBatchProcess";
            this.gbBatchProcess.Size = new Size(117, 206);
            this.gbBatchProcess.TabIndex = 6;
            this.gbBatchProcess.TabStop = false;
            this.gbBatchProcess.Text = "校正数据批操作";
            // 
            // btnDelAllRow
            // 
            this.btnDelAllRow.Font = new Font("宋体", 9F);
            this.btnDelAllRow.Location = new Point(14, 155);
            this.btnDelAllRow.Name = "btnDelAllRow";
            this.btnDelAllRow.Size = new Size(87, 40);
            this.btnDelAllRow.TabIndex = 11;
            this.btnDelAllRow.Text = "全部删除";
            this.btnDelAllRow.UseVisualStyleBackColor = true;
            this.btnDelAllRow.Click += new EventHandler(this.btnDelAllRow_Click);
            // 
            // btnChangeAllSelected
            // 
            this.btnChangeAllSelected.Font = new Font("宋体", 9F);
            this.btnChangeAllSelected.Location = new Point(14, 91);
            this.btnChangeAllSelected.Name = "btnChangeAllSelected";
            this.btnChangeAllSelected.Size = new Size(87, 40);
            this.btnChangeAllSelected.TabIndex = 10;
            this.btnChangeAllSelected.Text = "全选/清空";
            this.btnChangeAllSelected.UseVisualStyleBackColor = true;
            this.btnChangeAllSelected.Click += new EventHandler(this.btnChangeAllSelected_Click);
            // 
            // btnDelRow
            // 
            this.btnDelRow.Font = new Font("宋体", 9F);
            this.btnDelRow.Location = new Point(15, 30);
            this.btnDelRow.Name = "btnDelRow";
            this.btnDelRow.Size = new Size(87, 40);
            this.btnDelRow.TabIndex = 6;
            this.btnDelRow.Text = "删除指定行";
            this.btnDelRow.UseVisualStyleBackColor = true;
            this.btnDelRow.Click += new EventHandler(this.btnDelRow_Click);
            // 
            // gbFileProcess
            // 
            this.gbFileProcess.Controls.Add(this.txtBackupFilename);
            this.gbFileProcess.Controls.Add(this.lblBackupFilename);
            this.gbFileProcess.Controls.Add(this.btnLoadFormulaFile);
            this.gbFileProcess.Controls.Add(this.btnBackupFile);
            this.gbFileProcess.Location = new Point(12, 221);
            this.gbFileProcess.Name = "gbFileProcess";
            this.gbFileProcess.Size = new Size(434, 68);
            this.gbFileProcess.TabIndex = 6;
            this.gbFileProcess.TabStop = false;
            this.gbFileProcess.Text = "标定文件处理";
            // 
            // txtBackupFilename
            // 
            this.txtBackupFilename.Location = new Point(134, 29);
            this.txtBackupFilename.Name = "txtBackupFilename";
            this.txtBackupFilename.Size = new Size(129, 21);
            this.txtBackupFilename.TabIndex = 15;
            // 
            // lblBackupFilename
            // 
            this.lblBackupFilename.Location = new Point(13, 29);
            this.lblBackupFilename.Name = "lblBackupFilename";
            this.lblBackupFilename.Size = new Size(115, 21);
            this.lblBackupFilename.TabIndex = 14;
            this.lblBackupFilename.Text = "备份文件名";
            this.lblBackupFilename.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnLoadFormulaFile
            // 
            this.btnLoadFormulaFile.Location = new Point(355, 18);
            this.btnLoadFormulaFile.Name = "btnLoadFormulaFile";
            this.btnLoadFormulaFile.Size = new Size(70, 40);
            this.btnLoadFormulaFile.TabIndex = 12;
            this.btnLoadFormulaFile.Text = "加  载";
            this.btnLoadFormulaFile.UseVisualStyleBackColor = true;
            this.btnLoadFormulaFile.Click += new EventHandler(this.btnLoadFormulaFile_Click);
            // 
            // btnBackupFile
            // 
            this.btnBackupFile.Location = new Point(274, 18);
            this.btnBackupFile.Name = "btnBackupFile";
            this.btnBackupFile.Size = new Size(70, 40);
            this.btnBackupFile.TabIndex = 13;
            this.btnBackupFile.Text = "备  份";
            this.btnBackupFile.UseVisualStyleBackColor = true;
            this.btnBackupFile.Click += new EventHandler(this.btnBackupFile_Click);
            // 
            // gbCurveProcess
            // 
            this.gbCurveProcess.Controls.Add(this.ckbForceZero);
            this.gbCurveProcess.Controls.Add(this.btnRecognise);
            this.gbCurveProcess.Controls.Add(this.btnCreateAll);
            this.gbCurveProcess.Controls.Add(this.cbbCType);
            this.gbCurveProcess.Controls.Add(this.cbbElementName);
            this.gbCurveProcess.Controls.Add(this.lblCType);
            this.gbCurveProcess.Controls.Add(this.lblElementName);
            this.gbCurveProcess.Controls.Add(this.btnCreateLine);
            this.gbCurveProcess.Controls.Add(this.lblSegment);
            this.gbCurveProcess.Controls.Add(this.cbbSegment);
            this.gbCurveProcess.Controls.Add(this.btnClearLevel);
            this.gbCurveProcess.Font = new Font("宋体", 9F);
            this.gbCurveProcess.Location = new Point(12, 9);
            this.gbCurveProcess.Name = "gbCurveProcess";
            this.gbCurveProcess.Size = new Size(310, 206);
            this.gbCurveProcess.TabIndex = 6;
            this.gbCurveProcess.TabStop = false;
            this.gbCurveProcess.Text = "标定曲线处理";
            // 
            // ckbForceZero
            // 
            this.ckbForceZero.Enabled = false;
            this.ckbForceZero.Location = new Point(21, 118);
            this.ckbForceZero.Name = "ckbForceZero";
            this.ckbForceZero.Size = new Size(185, 20);
            this.ckbForceZero.TabIndex = 16;
            this.ckbForceZero.Text = "强制过零";
            this.ckbForceZero.UseVisualStyleBackColor = true;
            // 
            // btnRecognise
            // 
            this.btnRecognise.Font = new Font("宋体", 9F);
            this.btnRecognise.Location = new Point(212, 108);
            this.btnRecognise.Name = "btnRecognise";
            this.btnRecognise.Size = new Size(87, 40);
            this.btnRecognise.TabIndex = 17;
            this.btnRecognise.Text = "识别区间";
            this.btnRecognise.UseVisualStyleBackColor = true;
            this.btnRecognise.Click += new EventHandler(this.btnRecognise_Click);
            // 
            // btnCreateAll
            // 
            this.btnCreateAll.Font = new Font("宋体", 9F);
            this.btnCreateAll.Location = new Point(12, 155);
            this.btnCreateAll.Name = "btnCreateAll";
            this.btnCreateAll.Size = new Size(87, 40);
            this.btnCreateAll.TabIndex = 16;
            this.btnCreateAll.Text = "一键生成";
            this.btnCreateAll.UseVisualStyleBackColor = true;
            this.btnCreateAll.Click += new EventHandler(this.btnCreateAll_Click);
            // 
            // cbbCType
            // 
            this.cbbCType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbCType.FormattingEnabled = true;
            this.cbbCType.Items.AddRange(new object[] {
            "y = Ax + B",
            "y = Ax² + Bx + C"});
            this.cbbCType.Location = new Point(121, 79);
            this.cbbCType.Name = "cbbCType";
            this.cbbCType.Size = new Size(179, 20);
            this.cbbCType.TabIndex = 15;
            this.cbbCType.SelectedIndexChanged += new EventHandler(this.cbbCType_SelectedIndexChanged);
            // 
            // cbbElementName
            // 
            this.cbbElementName.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbElementName.FormattingEnabled = true;
            this.cbbElementName.Location = new Point(121, 22);
            this.cbbElementName.Name = "cbbElementName";
            this.cbbElementName.Size = new Size(179, 20);
            this.cbbElementName.TabIndex = 1;
            this.cbbElementName.SelectedIndexChanged += new EventHandler(this.cbbElementName_SelectedIndexChanged);
            // 
            // lblCType
            // 
            this.lblCType.Location = new Point(9, 78);
            this.lblCType.Name = "lblCType";
            this.lblCType.Size = new Size(106, 20);
            this.lblCType.TabIndex = 14;
            this.lblCType.Text = "类型";
            this.lblCType.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblElementName
            // 
            this.lblElementName.Location = new Point(9, 22);
            this.lblElementName.Name = "lblElementName";
            this.lblElementName.Size = new Size(106, 20);
            this.lblElementName.TabIndex = 0;
            this.lblElementName.Text = "组分";
            this.lblElementName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnCreateLine
            // 
            this.btnCreateLine.Font = new Font("宋体", 9F);
            this.btnCreateLine.Location = new Point(114, 155);
            this.btnCreateLine.Name = "btnCreateLine";
            this.btnCreateLine.Size = new Size(87, 40);
            this.btnCreateLine.TabIndex = 4;
            this.btnCreateLine.Text = "单个生成";
            this.btnCreateLine.UseVisualStyleBackColor = true;
            this.btnCreateLine.Click += new EventHandler(this.btnCreateLine_Click);
            // 
            // lblSegment
            // 
            this.lblSegment.Location = new Point(11, 50);
            this.lblSegment.Name = "lblSegment";
            this.lblSegment.Size = new Size(104, 20);
            this.lblSegment.TabIndex = 7;
            this.lblSegment.Text = "分段";
            this.lblSegment.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // cbbSegment
            // 
            this.cbbSegment.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbbSegment.FormattingEnabled = true;
            this.cbbSegment.Location = new Point(121, 51);
            this.cbbSegment.Name = "cbbSegment";
            this.cbbSegment.Size = new Size(179, 20);
            this.cbbSegment.TabIndex = 8;
            this.cbbSegment.SelectedIndexChanged += new EventHandler(this.cbbLevel_SelectedIndexChanged);
            // 
            // btnClearLevel
            // 
            this.btnClearLevel.Font = new Font("宋体", 9F);
            this.btnClearLevel.Location = new Point(213, 155);
            this.btnClearLevel.Name = "btnClearLevel";
            this.btnClearLevel.Size = new Size(87, 40);
            this.btnClearLevel.TabIndex = 9;
            this.btnClearLevel.Text = "单个清空";
            this.btnClearLevel.UseVisualStyleBackColor = true;
            this.btnClearLevel.Click += new EventHandler(this.btnClearLevel_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // FrmCalibration
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new Size(1130, 662);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBottom);
            this.Name = "FrmCalibration";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "标定";
            this.FormClosing += new FormClosingEventHandler(this.FrmCalibration_FormClosing);
            this.Load += new EventHandler(this.FrmCalibration_Load);
            this.pnlTop.ResumeLayout(false);
            ((ISupportInitialize)(this.chart1)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvPeakList)).EndInit();
            this.pnlLeft.ResumeLayout(false);
            this.gbBatchProcess.ResumeLayout(false);
            this.gbFileProcess.ResumeLayout(false);
            this.gbFileProcess.PerformLayout();
            this.gbCurveProcess.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Panel pnlTop;
        private Panel pnlBottom;
        private Chart chart1;
        private Panel pnlRight;
        private Panel pnlLeft;
        /// <summary>
        /// Rows are keyed by concentration and are kept in ascending concentration order; the
        /// columns are not sortable, so that order holds.
        /// </summary>
        private DataGridView dgvPeakList;
        private Label lblElementName;
        private ComboBox cbbElementName;
        private Button btnCreateLine;
        private Button btnDelRow;
        /// <summary>
        /// Items show "段n", and each value is the expression string of segment n.
        /// </summary>
        private ComboBox cbbSegment;
        private Label lblSegment;
        private Button btnChangeAllSelected;
        private Button btnClearLevel;
        private Button btnDelAllRow;
        private Button btnLoadFormulaFile;
        private OpenFileDialog openFileDialog1;
        private Button btnBackupFile;
        private ComboBox cbbCType;
        private Label lblCType;
        private GroupBox gbCurveProcess;
        private GroupBox gbFileProcess;
        private GroupBox gbBatchProcess;
        /// <summary>
        /// Starts disabled and is enabled only while the linear type is selected in cbbCType.
        /// </summary>
        private CheckBox ckbForceZero;
        private TextBox txtBackupFilename;
        private Label lblBackupFilename;
        private Button btnCreateAll;
        private Button btnRecognise;
        /// <summary>
        /// Its cell values are read with bool.Parse on ToString, so every row must hold a bool;
        /// rows are filled with false when the component is loaded.
        /// </summary>
        private DataGridViewCheckBoxColumn CheckFlg;
        private DataGridViewTextBoxColumn TopTime;
        private DataGridViewTextBoxColumn Area;
        private DataGridViewTextBoxColumn Concentration;
        private DataGridViewTextBoxColumn ConcentrationCalc;
        private DataGridViewTextBoxColumn ConcentrationOffset;
        private DataGridViewTextBoxColumn SampleId;
        #endregion
    }
}
