/*
 * Shows a live signal curve on a DrawBoard and refreshes it on each 500 ms tick of the timer by
 * pulling new points from the shared HelperIntegral. Each tick picks one of two curves: while
 * integration is running, a curve named after the current experiment's sample; otherwise the
 * free-running "Free" curve. The first access of the helperIntegral property connects ResetCurve
 * and SaveIntegralCurve to the helper's actions, and CloseView disconnects them. Saving turns the
 * integration points into text and JSON files, builds a chromatogram Sample and passes its peak
 * concentrations on through HelperDAL actions. IntegralCurveName, currentSample, count and
 * isReStart are shared by the tick, reset, clear and save paths.
 */
using ChromatogramComponent;
using Obvalio.Component.Chromatogram;
using Obvalio.Component.Cls;
using Obvalio.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace Obvalio.Component.UC
{
    /// <summary>
    ///  积分显示
    /// </summary>
    public partial class UC_Integral : UserControl, IView
    {
        /// <summary>
        /// The view is identified by the control's full type name.
        /// </summary>
        public string ViewName =>GetType().FullName;
        public string ViewTitle { get; set; } = " " + PubLangSer.Lang(Langs.C2201_3FID) + " ";
        public object ViewContent => this;
        public bool IsUserView => false;

        public void SetUserPower() { }

        /// <summary>
        /// Handlers are removed only if the helper was ever fetched; the flag that Load set to true
        /// is cleared in every case.
        /// </summary>
        public void CloseView()
        {
            if (_helperIntegral != null)
            {
                _helperIntegral.Action_ResetCurve -= ResetCurve;
                _helperIntegral.Action_SaveCurve -= SaveIntegralCurve;
            }
            HelperDAL.IsShowIntegralUI = false;
        }

        public UC_Integral()
        {
            InitializeComponent();
            // The handler removes itself on its first run, so the setup it does happens once.
            this.Load += UC_Integral_Load;
        }

        /// <summary>
        /// IsInited gates drawing in DisplayIntegralValue; isReStart is set true on every clear or
        /// reset and false after each tick that draws.
        /// </summary>
        bool IsInited = false;
        private string HTitle = "时间";
        private string HUnit = "min";
        private string VTitle = "信号";
        private string VUnit = "mv";
        LineModel drawLine = null;
        private bool isReStart = false;
        /// <summary>
        /// Starts equal to FreeTimeSampleName, so the first non-integrating tick keeps the curve
        /// instead of clearing it.
        /// </summary>
        private string IntegralCurveName = "Free";
        private EmSampleType sampleType = EmSampleType.Analysis;
        private HelperIntegral _helperIntegral = null;

        /// <summary>
        /// Sets the sample, image and config folders under the program folder, configures the axes,
        /// creates the black "line1" curve and shows the language-specific menu texts.
        /// </summary>
        private void UC_Integral_Load(object sender, EventArgs e)
        {
            this.Load -= UC_Integral_Load;
            ucChromatogram1 = new UCChromatogram();
            Common.SampleDir = Service.ProgramDir + "\\SampleData\\";
            Common.ChartImgDir = Service.ProgramDir + "\\ChartImgDir\\";
            Common.CalibrationFormulaDir = Service.ProgramDir + "\\Config\\";
            Common.ConfigDir = Service.ProgramDir + "\\Config\\";

            //设置画图板参数
            drawBoard1.HTitle = HTitle;
            drawBoard1.HUnit = HUnit;
            drawBoard1.VTitle = VTitle;
            drawBoard1.VUnit = VUnit;
            drawBoard1.SegmentsX = 10;
            drawBoard1.SegmentsY = 10;
            // Left 100, top 20, right 50, bottom 50 pixels around the plot area.
            Padding margin = new Padding(100, 20, 50, 50);
            drawBoard1.Margin = margin;
            // Called after the axis settings are assigned and before the line is created.
            drawBoard1.Init();
            drawLine = drawBoard1.GetOrCreateLine("line1", Color.Black);
            drawLine.LastValUnit = "mv";
            drawLine.IsShowLastValLabel = true;
            HelperDAL.Actoin_IntegralOpen?.Invoke();
            this.IsInited = true;
            this.isReStart = true;
            MI_Reset.Text = PubLangSer.Lang(Langs.C2201_35);
            MI_Clear.Text = PubLangSer.Lang(Langs.C2201_36);
            HelperDAL.IsShowIntegralUI = true;
            // Reads HelperDAL directly; ResetCurve then goes through the property, which connects
            // the helper's actions.
            if (HelperDAL.helperIntegral != null)
            {
                ResetCurve();
            }
        }

        /// <summary>
        /// Fetches the helper lazily: while HelperDAL has none, this returns null and tries again
        /// on the next access. Once a helper is found it is cached, and its two actions are
        /// assigned (not added to), so any handler already on them is replaced.
        /// </summary>
        public HelperIntegral helperIntegral
        {
            get
            {
                if (_helperIntegral == null)
                {
                    _helperIntegral = HelperDAL.helperIntegral;
                    if (_helperIntegral != null)
                    {
                        helperIntegral.Action_ResetCurve = ResetCurve;
                        _helperIntegral.Action_SaveCurve = SaveIntegralCurve;
                    }
                }
                return _helperIntegral;
            }
        }

        /// <summary>
        /// 显示积分值
        /// </summary>
        private void DisplayIntegralValue()
        {
            //获取FID数据   
            try
            {
                // All tick work runs through HelperWin.UpdateUI on the draw board.
                HelperWin.UpdateUI(drawBoard1, () =>
                {
                    if (helperIntegral != null)
                    {
                        // When the experiment's sample name changes, the curve is cleared and a
                        // new Sample is built for it. If experRecord is null, no switch happens.
                        if (helperIntegral.IsIntegralState)  //积分中
                        {
                            if (HelperDAL.AnalysisExperSet.experRecord != null && IntegralCurveName != HelperDAL.AnalysisExperSet.experRecord.SampleName)
                            {
                                IntegralCurveName = HelperDAL.AnalysisExperSet.experRecord.SampleName;
                                this.isReStart = true;
                                drawBoard1.ClearPoints();
                                //自动生成谱图
                                this.InitSamplerCure();
                            }
                        }
                        else //非积分
                        {
                            // The first tick after integration ends clears the curve and switches
                            // back to "Free". After that, once more than 3600 ticks have passed
                            // (3600 × 500 ms = 30 minutes), the curve is cleared and the tick
                            // count restarts.
                            if (IntegralCurveName != FreeTimeSampleName)
                            {
                                this.isReStart = true;
                                drawBoard1.ClearPoints();
                                IntegralCurveName = FreeTimeSampleName;
                            }
                            else if (count > 3600)
                            {
                                // The count is reset even when ClearCurve refuses to clear because
                                // integration is running.
                                ClearCurve();
                                count = 0;
                            }
                        }

                        if (this.IsInited)
                        {    
                            // Only an increment with at least two points is drawn. The label shows
                            // the last point to three decimals, e.g. "X: 1.250 (min),Y: 0.034
                            // (mv)".
                            List<PointF> points = helperIntegral.GetIncrement();
                            if (points != null && points.Count > 1)
                            {
                                toolLab_Value.Text = "X: " + points[points.Count - 1].X.ToString("f3") + " ("+this.HUnit+"),Y: " + points[points.Count - 1].Y.ToString("f3") + " (" + this.VUnit + ")";
                                drawLine.AddIncrement(points);
                                drawBoard1.DrawPoints();
                            }
                            this.isReStart = false;
                        }
                        else
                        {
                            if (drawLine != null)
                                drawLine.ClearPoints();
                        }
                    }
                });
            }
            catch (Exception err)
            {
                // Errors thrown here are logged with level 1 and not rethrown.
                DuiHelpers.DuiHelperLog.WriteErrorLog(err, DuiHelpers.LogType.Exception, 1);
            }
        }

        /// <summary>
        /// Restores the default view: zoom 1, X starting at 0, and a minimum range of Y −1 to 20
        /// and X up to 3. It then clears the curve, replays the whole list (IntegralList while
        /// integrating, otherwise FreeFIDList) and redraws through a resize.
        /// </summary>
        public void ResetCurve()
        {
            HelperWin.UpdateUI(drawBoard1, () =>
            {
                drawBoard1.MaxValue.XLeft = 0;
                drawBoard1.UserZoom = 1f;
                drawBoard1.IsScaleChange = true;
                drawBoard1.MinMaxValue = new RangeSize() { YTop = 20, YBottom = -1, XRight = 3 };
                this.isReStart = true;
                drawBoard1.ClearPoints();
                if (helperIntegral != null && helperIntegral.IsIntegralState)
                    drawLine.AddIncrement(helperIntegral.IntegralList);
                else if (helperIntegral != null)
                    drawLine.AddIncrement(helperIntegral.FreeFIDList);
                drawBoard1.DrawBoard_Resize();
            });
        }

        /// <summary>
        /// 保存积分
        /// </summary>
        public void SaveIntegralCurve()
        {
            #region 保存历史文件
            try
            {
                // When no sample exists yet, one is built from the current experiment record.
                if (currentSample == null)
                {
                    InitSamplerCure();
                }
                if (currentSample != null)
                {
                    // The buffer is reused across saves, so it is emptied first. Each point
                    // becomes "X/Y" in the current culture's number format, e.g. (1.5, 0.02) gives
                    // "1.5/0.02".
                    SampleData.Clear();
                    foreach (PointF point in helperIntegral.IntegralList)
                    {
                        string data = string.Format("{0}/{1}", point.X, point.Y);
                        SampleData.Add(data);
                    }
                    // The sample reads these strings; its PeakList below is taken after this call.
                    currentSample.ReadDataOnceOnly(SampleData);
                    // Four files named after the curve go to Data\FID: _11 holds the JSON of the
                    // strings and _12 its gzip, _21 holds the JSON of the raw points and _22 its
                    // gzip.
                    DuiHelpers.DuiHelperFile.SaveFile(DuiHelpers.DuiHelperJson.ObjectToJson(SampleData), Service.ProgramDir + "\\Data\\FID\\" + IntegralCurveName + "_11.txt");
                    DuiHelpers.DuiHelperFile.SaveFile(DuiHelpers.DuiHelperGZip.Compression(DuiHelpers.DuiHelperJson.ObjectToJson(SampleData)), Service.ProgramDir + "\\Data\\FID\\" + IntegralCurveName + "_12.txt");
                    DuiHelpers.DuiHelperFile.SaveFile(DuiHelpers.DuiHelperJson.ObjectToJson((helperIntegral.IntegralList)), Service.ProgramDir + "\\Data\\FID\\" + IntegralCurveName + "_21.txt");
                    DuiHelpers.DuiHelperFile.SaveFile(DuiHelpers.DuiHelperGZip.Compression(DuiHelpers.DuiHelperJson.ObjectToJson((helperIntegral.IntegralList))), Service.ProgramDir + "\\Data\\FID\\" + IntegralCurveName + "_22.txt");

                    List<Peak> peaks = currentSample.PeakList;
                    int i = peaks.Count;
                    Dictionary<string, double> sets = new Dictionary<string, double>();
                    for (int j = 0; j < i; j++)
                    {
                        Peak peak = peaks[j];
                        // Of peaks with the same name, such as unnamed ones, the last is kept.
                        // Concentration is rounded to 3 places, e.g. 12.34567 becomes 12.346.
                        sets[peak.Name] = Convert.ToDouble(Math.Round(peak.Concentration, 3));
                    }
                    // Subscribers receive the peak concentrations first and the curve name second.
                    HelperDAL.Action_AddHistoryData?.Invoke(sets);
                    HelperDAL.Action_AddNewChromatogram?.Invoke(this.IntegralCurveName);
                }               
            }
            catch (Exception err)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(err, DuiHelpers.LogType.Exception, 1);
            }
            #endregion
        }

        /// <summary>
        /// Clearing is refused with a message while HelperDAL reports integration; otherwise the
        /// helper's FID data and the drawn points are both cleared.
        /// </summary>
        public void ClearCurve()
        {
            HelperWin.UpdateUI(drawBoard1, () =>
            {
                if (!HelperDAL.IsIntegral)
                {
                    helperIntegral?.ClearFID();
                    this.isReStart = true;
                    drawBoard1.ClearPoints();
                }
                else
                {
                    HelperWin.ShowMessage("生成积分谱图中,不能重置谱图!");
                }
            });
        }

        /// <summary>
        /// Name of the non-integrating curve, compared against IntegralCurveName on every tick.
        /// </summary>
        string FreeTimeSampleName = "Free";
        private List<string> SampleData = new List<string>();
        private int count = 0;
        /// <summary>
        /// Created only by InitSamplerCure and reused by SaveIntegralCurve until the sample name
        /// changes.
        /// </summary>
        private ChromatogramComponent.Sample currentSample = null;

        private void MI_Reset_Click(object sender, EventArgs e)
        {
            ResetCurve();
        }

        private void MI_Clear_Click(object sender, EventArgs e)
        {
            ClearCurve();
        }

        /// <summary>
        /// The counter goes up after the display step, so the 3600-tick check sees the count from
        /// the ticks before this one.
        /// </summary>
        private void timer_Integral_Tick(object sender, EventArgs e)
        {
            DisplayIntegralValue();
            count++;
        }

        /// <summary>
        /// Expects AnalysisExperSet.experRecord to be set. Only a SampleMode exactly equal to
        /// "Standard" gives a standard sample; any other value gives an analysis sample. The sample
        /// is saved under the selected sequence's name, and the calibration memo shown for it is
        /// written back as the record's AnalysisName.
        /// </summary>
        public void InitSamplerCure()
        {
            HelperWin.UpdateUI(this, () =>
            {
                IntegralCurveName = HelperDAL.AnalysisExperSet.experRecord.SampleName;
                if (HelperDAL.AnalysisExperSet.experRecord.SampleMode == "Standard")
                {
                    sampleType = EmSampleType.Standard;
                }
                else
                {
                    sampleType = EmSampleType.Analysis;
                }
                currentSample = new ChromatogramComponent.Sample(IntegralCurveName, sampleType, false);
                currentSample.SaveFolderName = HelperDAL.SelExperSet.sequenceList.SequenceName;
                currentSample.AutoSubmitWhenTestOver = true;
                currentSample.SampleIdVisible = true;
                if (ucChromatogram1 == null)
                    ucChromatogram1 = new UCChromatogram();

                ucChromatogram1.ShowCurrentSample(currentSample, false);
                HelperDAL.AnalysisExperSet.experRecord.AnalysisName = ucChromatogram1.GetCurrentCalibrationMemo();
            });
        }
    }
}
