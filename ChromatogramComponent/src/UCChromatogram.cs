/*
 * Displays one or several chromatogram samples in an MSChart control, lets the user zoom, pan,
 * select, add, delete, split and merge peaks, and edit peak names and concentrations in a grid;
 * results leave through the public events. Callers choose the view with ShowCurrentSample or
 * ShowMultiSample, which refill overLaySampleList, pick currentSample, reset through InitAll, set
 * showMode, size the axes, show the right tab pages and rebuild the grid. While a sample is still
 * being measured, its read events may come from another thread and are moved to the UI thread with
 * Invoke: running events rescale the live curve, and the end event switches to the finished view
 * and may submit. Axis changes always write each sample's CData.IdxShowStart first (SetAxisXRange)
 * and then redraw from it (SetChartBySampleProperties). Chart series are named by prefix
 * ("Sample_", "BaseLine_", "Division_", "SelectedPeak_"); every redraw keeps only the "Sample_"
 * curves and draws peak decorations again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;

namespace ChromatogramComponent
{
    public partial class UCChromatogram : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Raised only through ShowMsg, which first moves to the UI thread; with no handler
        /// attached those messages are dropped, while PopUpMsg always shows a MessageBox.
        /// </summary>
        public event DgtShowMsg EvtShowMsg;                                      //消息弹出消息窗口显示事件
        /// <summary>
        /// Raised by SubmitSample only for samples with Enable and TestOver set, after the sample
        /// file has been saved and CreateSubmitPeakList has run.
        /// </summary>
        public event DgtSubmit EvtSubmit;                                        //结果提交事件委托--样品提交处理
        /// <summary>
        /// Raised when the user removes a sample in ucSampleList1, before this control drops it
        /// from its own overlay list, so the owner can update whatever list the sample came from.
        /// </summary>
        public event DgtRemoveSampleFromList EvtRemoveSampleFromList;            //样品列表中某个样品从列表中移除事件委托
        /// <summary>
        /// Raised at the start of every SetPeakDataGrid call, before the grid rows are cleared and
        /// rebuilt.
        /// </summary>
        public event DgtRefreshPeakDataGridLayout EvtRefreshPeakDataGridLayout;  //请求外部PeakDataGrid表格重新加载组分列表显示事件委托
        /// <summary>
        /// Raised once for each grid row that SetPeakDataGrid or IdentifySample fills, with the
        /// owning sample id and the peak id.
        /// </summary>
        public event DgtRefreshPeakDataGridRowLayout EvtRefreshPeakDataGridRowLayout; //请求外部PeakDataGrid表格中某一行重新依组分对象加载事件委托
        /// <summary>
        /// Raised only when a peak is selected from the chart (SelectPeak with changeDgvSelection
        /// true); selections that come from the grid or from SelectAndDrawPeakInChart do not raise
        /// it, which stops selection from bouncing back and forth.
        /// </summary>
        public event DgtSelectPeakInChart EvtSelectPeakInChart;                  //在图表中选中某峰的事件委托[可实现组分列表联动]
        /// <summary>
        /// Raised whenever SetAxisXRange or SetAxisYRange rewrites the axis text boxes; isXAxis is
        /// true for the time axis, whose strings use "0.00", and false for the signal axis, whose
        /// strings use "0.0".
        /// </summary>
        public event DgtRefreshAxis EvtDgtRefreshAxis;

        /// <summary>
        /// In Multi mode this is the highlighted sample, drawn in black and used for peak drawing
        /// and editing; it can be null before any sample is shown.
        /// </summary>
        public Sample CurrentSample { get { return currentSample; } }            //当前关联样品
        /// <summary>
        /// Builds a new list on every read. In Single or SingleTesting mode it holds only
        /// currentSample; in Multi mode it holds the overlay samples whose Id is checked in
        /// ucSampleList1, in overlay order. In any other case the list is empty. ExportCurrentData
        /// uses this list to choose what to export.
        /// </summary>
        public List<Sample> CurrentSampleList  //取到当前界面显示的所有样品（适配单个、多个，用于导出数据等）
        {
            get
            {
                                
                List<Sample>  currentSampleList=new List<Sample>();
                if ((showMode == EmShowMode.Single || showMode == EmShowMode.SingleTesting) && currentSample != null)
                {
                    currentSampleList.Add(currentSample);
                }
                else if (showMode == EmShowMode.Multi && overLaySampleList.Count > 0)
                {
                    // Multi mode filters by the list control's checked ids, not by Sample.Enable,
                    // although both are normally changed together through MultShow_CheckSample.
                    List<string> sampleIdList = ucSampleList1.GetCheckedSampleIdList();
                    overLaySampleList.ForEach(spl =>
                    {
                        bool exist = sampleIdList.Exists(id => id == spl.Id);
                        if (exist)
                            currentSampleList.Add(spl);
                    });
                }
                return currentSampleList;
            }
        }
        /// <summary>
        /// Read only when GetMainSeries creates a new curve series, and by GetSelectedPeakSeries,
        /// which uses one pixel more; series that already exist keep their old width.
        /// </summary>
        public int SampleSeriesSize { set { sampleSeriesSize = value; } }                //样品色谱曲线线宽
        /// <summary>
        /// Applied the next time ShowTabPage runs, which shows or hides the whole bottom panel.
        /// </summary>
        public bool TabVisible { set { tabVisible = value; } }
        /// <summary>
        /// The setter disables the whole tab control, and chart1_MouseClick suppresses every
        /// right-click menu on a finished sample while this flag is true.
        /// </summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                readOnly = value;
                tbcProcess.Enabled = !value;
            }
        }                  //样品浓度设置只读模式--界面计价只读模式[外部控制，终端不允许修改浓度设置]
        #region <<内部私有变量定义 >>
        /// <summary>
        /// The sample whose peaks are drawn, edited and selected; every peak-editing handler
        /// dereferences it without a null check.
        /// </summary>
        private Sample currentSample = null;                                            //当前关联样品
        private int sampleSeriesSize = 1;                                               //色谱曲线线宽 
        private bool tabVisible = true;                                                 //TabControl可见性标识  
        private bool readOnly = false;                                                  //只读模式标识
        private UILanguage language = new UILanguage("UCChromatogram");                 //内部UI语言处理         
        /// <summary>
        /// Guards currentSample_EvtReadDataRunning: a call that arrives while a redraw is in
        /// progress is dropped, not queued.
        /// </summary>
        private bool sampleEvtReadDataRunningFlg = false;                               //用于处理样品Sample的数据读取处理过程（解决重入问题）
        /// <summary>
        /// The samples currently plotted. It holds a single element in Single and SingleTesting
        /// mode, and samples with distinct Ids in Multi mode.
        /// </summary>
        private List<Sample> overLaySampleList = new List<Sample>();                    //谱图叠加样品列表
        /// <summary>
        /// Copy of the last multi-sample overlay. It lets btnReturnToList go back from a single
        /// sample to the overlay, and MultiShow_RemoveSample uses it as scratch space for the
        /// shortened list.
        /// </summary>
        private List<Sample> overLaySampleListBk = new List<Sample>();                  //叠加显示多个样品时的样品列表备份（支持从单个样品返回到多个样品叠加的操作处理）
        /// <summary>
        /// Kept sorted by Top.Id in SelectPeak; the merge handler depends on this order to check
        /// that the selected peaks are adjacent.
        /// </summary>
        private List<Peak> selectedPeakList = new List<Peak>();                         //当前选中峰列表
        /// <summary>
        /// Set to false while code changes the grid selection, so dgvPeakList_SelectionChanged does
        /// not treat the change as a user selection.
        /// </summary>
        private bool dgvSelChgEvtRunnable = true;                                       //PeakDataGrid的选择列变更事件执行允许标识
        /// <summary>
        /// Current signal-axis bounds. SetAxisYRange writes them and RefreshChartYRange applies
        /// them to the chart; right-drag panning reads them as its starting point.
        /// </summary>
        private decimal axisYMin = 0;                                                  //Y轴显示范围 最小值
        private decimal axisYMax = 0;                                                  //Y轴显示范围 最大值
        /// <summary>
        /// Ten colours cycled by GetMultiSampleColor for overlaid samples; the current sample is
        /// always drawn black instead.
        /// </summary>
        private Color[] colorList = new Color[] { Color.Turquoise, Color.LawnGreen, Color.YellowGreen, Color.OliveDrab, Color.ForestGreen, Color.LimeGreen, Color.Lime, Color.MediumSeaGreen, Color.SpringGreen, Color.Aquamarine };
        /// <summary>
        /// Drives which tabs and buttons are shown (SetShowMode) and whether chart clicks may edit
        /// peaks; clicks do nothing in Multi mode.
        /// </summary>
        private EmShowMode showMode = EmShowMode.Single;                                //当前界面显示模式
        /// <summary>
        /// Filled once in UCChromatogram_Load. ShowTabPage hides pages by detaching them from
        /// tbcProcess, so this list is the only record of all pages that can be shown again.
        /// </summary>
        List<TabPage> tbcProcessPageList = new List<TabPage>();                         //显示所有页面的pages集合
        /// <summary>
        /// True while the user has zoomed in during a running test. It stops the running-data
        /// handler from rescaling the chart, and timerTestingAutoReduce clears it after five
        /// seconds without panning.
        /// </summary>
        private bool isChartEnLargedWhenTesting = false;                                //测试中，谱图放大处理标识  
        private bool multiShow_SplListVisible = true;                                   //多个样品叠加显示的样品列表区域的可见性
        /// <summary>
        /// Which mouse button began the current chart drag; MouseMove and MouseUp branch on it and
        /// reset it to None.
        /// </summary>
        private EmMouseBtn mouseBtn = EmMouseBtn.None;                                  //鼠标按键类型
        /// <summary>
        /// Press point plus drag size in chart pixels; the width is negative when the drag goes
        /// left, which MouseUp treats as zoom out.
        /// </summary>
        private Rectangle mouseRect = Rectangle.Empty;                                  //鼠标移动区域
        /// <summary>
        /// Counts move events since the last press; click and double-click handlers ignore presses
        /// that moved more than five times.
        /// </summary>
        private int mouseMovedCnt = 0;                                                  //鼠标移动次数
        private EmCmsMode contextMenuMode = EmCmsMode.None;                            //鼠标右击显示菜单的操作模式
        /// <summary>
        /// Collapsed and expanded heights of pnlControl; tabMaxHeight is replaced in
        /// UCChromatogram_Load by the designer height.
        /// </summary>
        private int tabMinHeight = 20;                                                  //底部tab控件最小尺寸
        private int tabMaxHeight = 160;                                                 //底部tab控件最大尺寸
        /// <summary>
        /// Signed pixel step for the tab panel animation: +30 expands, -30 collapses, and 0 means
        /// idle.
        /// </summary>
        private int tabMoveStep = 0;                                                    //底部tab控件移动步长
        #endregion
        #region << 构造函数，各事件、属性，自定义类型等>>

        /// <summary>
        /// 构造函数
        /// </summary>
        public UCChromatogram()
        {
            // Language settings are loaded before the controls are created so that
            // SetFormUILanguage can translate them right after InitializeComponent.
            UILanguage.ReadLanguageToSettings();
            InitializeComponent();

            // Translation must follow InitializeComponent because it walks the created controls,
            // the grid columns and the three context menus.
            language.SetFormUILanguage(this, dgvPeakList);
            language.SetToolStripItemLanguage(cmsNormal);
            language.SetToolStripItemLanguage(cmsCancel);
            language.SetToolStripItemLanguage(cmsTesting);

            //调用程序集资源 
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            ucSampleList1.Font = this.Font;
            // The sample list control only reports user actions; each handler below turns them
            // into overlay operations on this control.
            ucSampleList1.EvtSampleSelected += new UCSampleList.DgtSampleSelected(ucSampleList1_EvtSampleSelected);
            ucSampleList1.EvtSampleChecked += new UCSampleList.DgtSampleChecked(ucSampleList1_EvtSampleChecked);
            ucSampleList1.EvtSampleDoubleClick += new UCSampleList.DgtSampleDoubleClick(ucSampleList1_EvtSampleDoubleClick);
            ucSampleList1.EvtSampleRemove += new UCSampleList.DgtSampleRemove(ucSampleList1_EvtSampleRemove);

            #region 加载全局参数
            // Global parameters are loaded in the constructor. No handler can be attached to
            // EvtShowMsg before the constructor returns, so a load error is shown with PopUpMsg.
            string strMsg = GlobalParam.LoadGlobalParamFile();
            if (!string.IsNullOrEmpty(strMsg))
            {
                PopUpMsg(strMsg, EmMsgType.Err);
            }
            #endregion
        }

        /// <summary>
        /// 显示样品对象
        /// </summary>
        /// <param name="sample">样品</param>
        /// <param name="readEnd">是否为完成读取</param>
        public void ShowCurrentSample(Sample sample, bool readEnd)
        {
            // Keeps the zoom of the previously shown first sample, but only when it was really
            // zoomed: start above 0 and show count below its point total. For example, start 200
            // and count 500 of 2000 points are carried over, while a view starting at index 0 is
            // not.
            int idxShowStart = -1, idxshowCnt = -1;
            if (overLaySampleList.Count > 0 && overLaySampleList[0].CData.IdxShowStart > 0 && overLaySampleList[0].CData.IdxShowCnt < overLaySampleList[0].CData.Idx.Count)//如果需要取得上一个样品放大的IdxShowStart和IdxShowCnt
            {
                idxShowStart = overLaySampleList[0].CData.IdxShowStart;
                idxshowCnt = overLaySampleList[0].CData.IdxShowCnt;
            }

            // Single view: the overlay is replaced by this one sample, which becomes current.
            overLaySampleList.Clear();
            overLaySampleList.Add(sample);
            currentSample = overLaySampleList[0];

            // Removing the handlers before adding them ensures a sample shown several times is
            // subscribed only once; delegate removal matches on target and method, so removing
            // handlers that were never added does nothing.
            currentSample.EvtReadDataStart -= new Sample.DgtReadDataStart(currentSample_EvtReadDataStart);
            currentSample.EvtReadDataRunning -= new Sample.DgtReadDataRunning(currentSample_EvtReadDataRunning);
            currentSample.EvtReadDataEnd -= new Sample.DgtReadDataEnd(currentSample_EvtReadDataEnd);
            currentSample.EvtReadDataStart += new Sample.DgtReadDataStart(currentSample_EvtReadDataStart);
            currentSample.EvtReadDataRunning += new Sample.DgtReadDataRunning(currentSample_EvtReadDataRunning);
            currentSample.EvtReadDataEnd += new Sample.DgtReadDataEnd(currentSample_EvtReadDataEnd);

            // Clears every chart series, the peak selection and the drag state before the new
            // sample is drawn.
            InitAll();

            // A finished sample with readEnd set gets the Single view and the quantification tab;
            // otherwise the live SingleTesting view opens with only the global parameter page.
            if (currentSample.TestOver && readEnd)
            {
                SetShowMode(EmShowMode.Single);
                // The carried zoom is reused only if the new sample has more points than the saved
                // start index; otherwise the full range of the sample is shown with Y autoscaling.
                if (idxShowStart >= 0 && idxshowCnt > 0 && currentSample.CData.Idx.Count > idxShowStart)
                {
                    currentSample.CData.IdxShowStart = idxShowStart;
                    currentSample.CData.IdxShowCnt = idxshowCnt;
                    SetChartBySampleProperties();
                }
                else
                    SetAxisForWholeSampleList();

                // hideOthers false puts every page back and selects tpElementCalc.
                ShowTabPage(tpElementCalc, null, false);
                SetPeakDataGrid();
            }
            else
            {
                SetShowMode(EmShowMode.SingleTesting);
                ShowTabPage(tpGlobalParam, null, true);
            }

        }

        /// <summary>
        /// 显示多个样品（叠加显示）
        /// </summary>
        /// <param name="sampleList">多个样品集合</param>
        public void ShowMultiSample(List<Sample> sampleList)
        {
            // A null or empty list leaves the display unchanged.
            if (sampleList != null && sampleList.Count > 0)
            {
                bool hasChange = false;
                int idxShowStart = -1, idxShowCnt = -1;
                // Same zoom carry-over rule as in ShowCurrentSample.
                if (overLaySampleList.Count > 0 && overLaySampleList[0].CData.IdxShowStart > 0 && overLaySampleList[0].CData.IdxShowCnt < overLaySampleList[0].CData.Idx.Count)//如果需要取得上一个样品放大的IdxShowStart和IdxShowCnt
                {
                    idxShowStart = overLaySampleList[0].CData.IdxShowStart;
                    idxShowCnt = overLaySampleList[0].CData.IdxShowCnt;
                }

                overLaySampleList.Clear();
                for (int i = 0; i < sampleList.Count; i++)
                {
                    // Samples are matched by Id; a second sample with an Id already present is
                    // skipped, so the first one wins.
                    if (!overLaySampleList.Exists(spl => spl.Id == sampleList[i].Id))
                    {
                        // Colour comes from the position in the input list, not in the overlay, so
                        // a skipped duplicate leaves a gap in the colour sequence; with ten
                        // colours, index 10 uses colorList[0] again.
                        sampleList[i].LineColor = GetMultiSampleColor(i);
                        // The saved zoom is reapplied if at least one sample is longer than the
                        // saved start index.
                        if (idxShowStart >= 0 && idxShowCnt > 0 && sampleList[i].CData.Idx.Count > idxShowStart)
                            hasChange = true;

                        overLaySampleList.Add(sampleList[i]);
                    }
                }

                // The previous current sample stays current if the same object is still in the
                // overlay; otherwise the first sample becomes current.
                if (overLaySampleList.Count <= 0)
                    currentSample = null;
                else
                {
                    if (currentSample == null || !overLaySampleList.Exists(spl => spl == currentSample))
                        currentSample = overLaySampleList[0];
                }

                // Refills the list control with the overlay and highlights the current sample.
                ucSampleList1.SetSampleList(overLaySampleList, currentSample);

                InitAll();
                SetShowMode(EmShowMode.Multi);

                if (hasChange)
                {
                    // The saved window is written to every overlay sample, so all curves share the
                    // same index window.
                    overLaySampleList.ForEach(sp=> { sp.CData.IdxShowStart = idxShowStart; sp.CData.IdxShowCnt = idxShowCnt; });
                    SetChartBySampleProperties();
                }
                else
                {
                    SetAxisForWholeSampleList();
                }
                // In Multi mode only the chromatogram and quantification pages are shown; global
                // parameters cannot be edited from here.
                ShowTabPage(tpElementCalc, new TabPage[] { tpChromatogram, tpElementCalc });
                SetPeakDataGrid();
            }
        }

        /// <summary>
        /// 获取图表图像
        /// </summary>
        /// <returns></returns>
        public Image GetChartImg()
        {
            // Renders the chart as a bitmap into memory and rewinds the stream for
            // Image.FromStream. The stream is not closed, because GDI+ needs it to stay open for
            // as long as the image is used.
            var ms = new MemoryStream();
            chart1.SaveImage(ms, System.Windows.Forms.DataVisualization.Charting.ChartImageFormat.Bmp);
            ms.Flush();
            ms.Position = 0;
            Image img = Image.FromStream(ms, true);
            return img;
        }

        /// <summary>
        /// 将图表图像存为文件
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveChartImgAsFile(string fileName)
        {
            try
            {
                // Deleting first makes Save replace the file; any exception, including one from
                // Save, is reported through ShowMsg with its full text.
                if (File.Exists(fileName)) //如果文件已经存在先删除
                    File.Delete(fileName);

                Image img = GetChartImg();
                img.Save(fileName);

            }
            catch (Exception exp)
            {
                ShowMsg(language.GetString("图表图片保存失败") + " " + exp.ToString(), EmMsgType.Err);
            }
        }

        /// <summary>
        /// 打开样品文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public Sample LoadSampleFile(string filePath)
        {
            Sample sample = null;
            try
            {
                // The extension test is case-sensitive; any other name returns null after a
                // message.
                if (!filePath.EndsWith(".csf"))
                {
                    ShowMsg(language.GetString("非法的样品文件类型"), EmMsgType.Err);
                    return sample;
                }
                object obj = FileSerializer.LoadObject(filePath);
                if (obj != null)
                {
                    sample = obj as Sample;
                    // FilePath is set so that a later SaveSampleFile writes back to the file the
                    // sample came from instead of making a new dated path.
                    sample.FilePath = filePath;
                }
            }
            catch (Exception exp)
            {
                ShowMsg(language.GetString("样品文件加载失败") + " " + exp.ToString(), EmMsgType.Err);
            }

            return sample;
        }

        /// <summary>
        /// 依据保存的数据重算样品CData
        /// </summary>
        /// <param name="sample">样品</param>
        public void ReloadSampleData(Sample sample)
        {
            // Refreshes the parameter text boxes and axis unit from GlobalParam before the
            // sample's data is recomputed.
            ChangeLayoutByGlobleParam(true);
            sample.ReloadCData();
        }

        /// <summary>
        /// 打开校准窗口
        /// </summary>
        public void OpenFrmCalibration()
        {
            #region 打开全局标定曲线窗口

            // One instance per form name: an open FrmCalibration is restored and focused instead
            // of opening a second one.
            System.Windows.Forms.Form frm = System.Windows.Forms.Application.OpenForms["FrmCalibration"];
            if (frm == null)
            {
                FrmCalibration obj = new FrmCalibration();
                obj.Font = this.Font;//FrmCalibration使用的字体跟随主窗口变化

                obj.StartPosition = FormStartPosition.CenterParent;
                obj.Show();
            }
            else
            {
                frm.WindowState = System.Windows.Forms.FormWindowState.Normal; frm.Focus();
            }

            #endregion
        }

        /// <summary>
        /// 打开系统评价窗口
        /// </summary>
        public void OpenFrmSysAssess()
        {
            System.Windows.Forms.Form frm = System.Windows.Forms.Application.OpenForms["FrmSysAssess"];
            if (frm == null)
            {
                // The system-assessment form receives this control and is kept to a single
                // instance like FrmCalibration.
                FrmSysAssess obj = new FrmSysAssess(this);

                obj.StartPosition = FormStartPosition.CenterParent;
                obj.Font = this.Font;

                obj.Show();
            }
            else
            {
                frm.WindowState = System.Windows.Forms.FormWindowState.Normal; frm.Focus();
            }
        }

        /// <summary>
        /// 识别取得样品的浓度数据（注意标线有效性）
        /// </summary>
        /// <returns>true--所有组分都识别定性定量到，false--部分没有识别定量</returns>
        public bool IdentifyConcentrationOfSample()
        {
            bool allDone = true;          
            // &= evaluates both sides, so every enabled sample is identified even after one has
            // failed; disabled samples are skipped and do not affect the result.
            overLaySampleList.ForEach(spl=> { if (spl.Enable) allDone &= IdentifySample(spl); });
            return allDone;
        }

        /// <summary>
        /// 提交样品（依Enable属性判断是否需要提交）
        /// </summary>
        /// <returns>未录入浓度数据的样品ID，全部提交时为空</returns>
        public string SubmitAllSample()
        {
            // Submits enabled samples in overlay order and stops at the first enabled one that has
            // no named peak with a concentration above 0, returning its Id. Samples before it are
            // already submitted and later ones are not; for example, with A ready, B missing and C
            // ready, only A is submitted and "B" is returned.
            if (overLaySampleList != null && overLaySampleList.Count > 0)
            {
                foreach (Sample spl in overLaySampleList)
                {
                    if (spl.Enable)
                    {
                        if (!spl.CData.PeakList.Exists(p => !string.IsNullOrEmpty(p.Name) && p.Concentration > 0))
                        {
                            return spl.Id;
                        }
                        SubmitSample(spl);
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 标定采用
        /// </summary>
        /// <returns></returns>
        public bool SetAllSampleToCalibration()
        {
            // Every overlay sample is saved, enabled or not, but only enabled samples are offered
            // to the calibration manager. The result is true when at least one was accepted, and
            // only then is the formula file written.
            this.Cursor = Cursors.WaitCursor;
            bool bResult = false;
            if (overLaySampleList != null && overLaySampleList.Count > 0)
            {
                foreach (Sample spl in overLaySampleList)
                {
                    SaveSampleFile(spl);
                    if (spl.Enable && Common.CalibrationMngr.AddCalibrationSample(spl))
                    {
                        bResult = true;
                    }
                }
            }
            if (bResult)//如果已有的标线变更了，应更新到标线文件中去
                ToolUtility.SaveFormulaFile(false, "");
            this.Cursor = Cursors.Default;
            return bResult;
        }

        /// <summary>
        /// 判断样品列表是否存在关联标线的样品
        /// </summary>
        /// <returns></returns>
        public bool HasExpressionRelatedSample()
        {
            // True when an enabled overlay sample already has a calibration expression tied to it;
            // btnSetToCalibration uses this to ask before those curves are removed.
            bool bRes = false;
            if (overLaySampleList != null && overLaySampleList.Count > 0)
                bRes = overLaySampleList.Exists(spl => spl.Enable && Common.CalibrationMngr.HasExpressionRelatedSample(spl));
            return bRes;
        }

        /// <summary>
        /// 组分识别并计算浓度
        /// </summary>
        /// <param name="sample"></param>
        public void ReCalcTestSample(Sample sample)
        {
            // Identifies the peaks and then submits; SubmitSample skips samples that are not both
            // enabled and finished.
            IdentifySample(sample);
            SubmitSample(sample);
        }

        /// <summary>
        /// 刷新某组分的组分名称
        /// </summary>
        /// <param name="p"></param>
        public void RefreshPeakLabel(Peak p,string newName="")
        {
            // Updates the peak name and redraws its markers so the top label shows the new name.
            p.UpdateNameProperty(newName);//更新组分属性
            DrawPeak(p);//重绘峰标识
        }

        /// <summary>
        /// 导出当前样品的色谱数据
        /// </summary>
        /// <param name="folderPath"></param>
        /// <returns></returns>
        public bool ExportCurrentData(string folderPath)
        {
            // Writes each sample in CurrentSampleList to folderPath\Id.txt as UTF-8, one
            // OriginalDataList entry per line; samples without original data are skipped. Append
            // mode on a just-deleted path creates a fresh file. A failing file is skipped
            // silently, and the result is true when at least one file was written.
            bool bResult = false;
            List<Sample> currentSampleList = CurrentSampleList;//取当前处理的样品列表
            if (currentSampleList.Count > 0)
            {
                foreach (Sample spl in currentSampleList)
                {
                    if (spl.CData.OriginalDataList.Count > 0)
                    {
                        FileStream fs = null;
                        StreamWriter w = null;
                        try
                        {
                            string path = folderPath + "\\" + spl.Id + ".txt";
                            if (File.Exists(path)) //如果文件已经存在先删除
                            {
                                File.Delete(path);
                            }
                            fs = new FileStream(path, FileMode.Append);
                            w = new StreamWriter(fs, Encoding.UTF8);
                            foreach (string str in spl.CData.OriginalDataList)
                                w.WriteLine(str);
                            bResult = true;
                        }
                        catch
                        {
                        }
                        finally
                        {
                            if (w != null) w.Close();
                            if (fs != null) fs.Close();
                        }
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// 获取当前标线文件的备注
        /// </summary>
        /// <returns></returns>
        public string GetCurrentCalibrationMemo()
        {
            // Returns the memo of the calibration set held by Common.CalibrationMngr.
            return Common.CalibrationMngr.Memo;
        }

        /// <summary>
        /// 在图表中选中某个峰
        /// </summary>
        /// <param name="p"></param>
        public void SelectAndDrawPeakInChart(Peak p)
        {
            // Both calls leave the grid selection and external events alone, so an outside list
            // that drives the chart selection does not get its own selection echoed back.
            UnSelectPeak(false);
            SelectPeak(p, false);
        }

        /// <summary>
        /// 设置多个样品叠加显示的样品列表区域的可见性
        /// </summary>
        public bool MultiShow_SplListVisible { set { multiShow_SplListVisible = value; } }

        /// <summary>
        /// 从界面所显示的样品列表中移除某样品
        /// </summary>
        /// <param name="sampleId">样品ID</param>
        public void MultiShow_RemoveSample(string sampleId)
        {
            // Builds the shortened overlay in the backup list and redraws the overlay from it,
            // then reselects the previously current sample so its curve stays highlighted. If the
            // removed sample was the only one, the list passed on is empty and ShowMultiSample
            // leaves the display unchanged.
            Sample currentBk = currentSample;
            Sample sp = overLaySampleList.Find(sample => sample.Id == sampleId);
            if (sp != null)
            {
                overLaySampleListBk.Clear();
                overLaySampleListBk.AddRange(overLaySampleList);
                overLaySampleListBk.Remove(sp);

                ShowMultiSample(overLaySampleListBk);

                if (currentBk != null && currentBk.Id != sp.Id)
                    ucSampleList1_EvtSampleSelected(currentBk.Id);
            }
        }

        /// <summary>
        /// 在多个样品叠加显示状态下，选中某样品
        /// </summary>
        /// <param name="sampleId"></param>
        public void MultShow_SelectSample(string sampleId)
        {
            // Only changes which overlay sample is current and redraws with its show count;
            // GetMainSeries then draws it black and the others in their colours.
            Sample sp = overLaySampleList.Find(sample => sample.Id == sampleId);
            if (sp != null)
            {
                currentSample = sp;
                SetChartBySampleProperties();
            }
        }

        /// <summary>
        /// 在多个样品叠加显示状态下，修改某样品的Enable属性
        /// </summary>
        /// <param name="sampleId">样品ID</param>
        /// <param name="checkedFlg">Enabe值</param>
        public void MultShow_CheckSample(string sampleId, bool checkedFlg)
        {
            //判断是否为覆盖样品，如果是覆盖样品则采用当前单个样品显示的缩放（当前样品范围相对较小）
            int sampleIdMaxCnt = 0, maxCnt = 0;
            // Sets the sample's Enable flag and picks a show count for the redraw from the other
            // enabled samples, falling back to the toggled sample's own IdxShowCnt when no other
            // enabled sample supplied one. The Y range is kept and the grid is rebuilt so it lists
            // only enabled samples.
            overLaySampleList.ForEach(spl =>
            {
                if (spl.Id == sampleId)
                {
                    spl.Enable = checkedFlg;
                    sampleIdMaxCnt = spl.CData.IdxShowCnt;
                }
                else
                {
                    if (spl.Enable && spl.CData.Idx.Count > maxCnt)
                        maxCnt = spl.CData.IdxShowCnt;
                }
            }
            );
            if (maxCnt == 0)
                maxCnt = sampleIdMaxCnt;

            SetChartBySampleProperties(maxCnt, false);
            SetPeakDataGrid();
        }
        #endregion

        #region << 对x,y轴范围的控制视图处理（自定义显示范围，满屏显示范围）>>

        /// <summary>
        /// 设置X轴显示范围(从时间轴向idx轴进行设置后，设置新的Y轴范围--用于Y轴显示区域内的曲线的选取)
        /// </summary>
        /// <param name="xMin">X轴最小时间</param>
        /// <param name="xMax">X轴最大时间</param>
        public void RefreshAxisX(float xMin, float xMax)
        {
            // Times are in minutes. A negative start, an empty or reversed range, or an overlay
            // with no enabled sample is ignored without a message; the button handler shows
            // messages for the first two cases.
            if (xMin < 0)
                return;
            if (xMin >= xMax)
                return;
            if (!ExistEnableSampleInList())
                return;

            Sample maxSp = null;
            // The longest enabled sample maps both times to its nearest indices, and that index
            // window is applied to every sample. For example, if 1.0 and 3.0 min map to indices
            // 600 and 1800, the window starts at 600 with a show count of 1200.
            int maxCnt = GetMaxIdxCntOfOverlaySampleList(out maxSp);
            if (maxSp != null)
            {
                int minIdx = maxSp.CData.FindNearestIdxByTime(xMin);
                int maxIdx = maxSp.CData.FindNearestIdxByTime(xMax);
                SetAxisXRange(minIdx, maxIdx);
                SetChartBySampleProperties(maxIdx - minIdx, false);
            }
        }

        /// <summary>
        /// 设置Y轴显示范围
        /// </summary>
        /// <param name="yMin">Y轴最小值</param>
        /// <param name="yMax">Y轴最大值</param>
        public void RefreshAxisY(float yMin, float yMax)
        {
            if (yMin >= yMax)
                return;
            if (!ExistEnableSampleInList())
                return;

            // The typed range is used as is: no padding, and the text boxes are not rewritten
            // because the user typed them.
            SetAxisYRange(Convert.ToDecimal(yMin), Convert.ToDecimal(yMax), false, false);
            RefreshChartYRange();
        }

        /// <summary>
        /// X轴满屏
        /// </summary>
        public void FullAxisX()
        {
            if (!ExistEnableSampleInList())
                return;

            // Shows every point of the longest enabled sample; shorter samples end early on the
            // shared index axis.
            int maxCnt = GetMaxIdxCntOfOverlaySampleList();
            SetAxisXRange(0, maxCnt - 1);
            SetChartBySampleProperties(maxCnt, false);
        }

        /// <summary>
        /// Y轴满屏
        /// </summary>
        public void FullAxisY()
        {
            if (!ExistEnableSampleInList())
                return;

            decimal ymin = 0, ymax = 0;
            // Uses the lowest and highest signal of all enabled samples, padded on each side by a
            // tenth of the span through SetAxisYRange.
            GetMaxYRangeOfOverlaySampleList(out ymin, out ymax);
            SetAxisYRange(ymin, ymax, true);
            RefreshChartYRange();
        }
        #endregion

        #region << 界面功能控制相关的环节元素事件处理方法 >>

        /// <summary>
        /// 控件的初始化装载事件
        /// </summary>
        private void UCChromatogram_Load(object sender, EventArgs e)
        {
            lblSampleId.Font = this.Font;
            lblSampleId.ForeColor = Color.Blue;
            // Loads the calibration formula file before any sample can be identified against it.
            ToolUtility.LoadFormulaFile("");

            // InitChart replaces the designer's chart area and must run before
            // ChangeLayoutByGlobleParam, which writes the title of ChartAreas[0].AxisY.
            InitChart();//初始化化学工作站图表
            ChangeLayoutByGlobleParam(true);//依据全局参数设置界面ui元素的显示

            //对TabPage控件隐藏或显示对应选项卡的处理事件
            foreach (TabPage page in tbcProcess.TabPages)
            {
                // Pages are recorded before ShowTabPage detaches any of them; a page recorded
                // later would be lost once it is hidden.
                tbcProcessPageList.Add(page);
            }

            SetShowMode(EmShowMode.Single);
            ShowTabPage(tpGlobalParam, null, true);

            // The designer height becomes the expanded height that btnTabUpDown and the timer
            // return to.
            tabMaxHeight = pnlControl.Height;
        }

        /// <summary>
        /// 自定义程序集资源（本程序中为本程序集资源）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                String assemblyName = args.Name.Contains(",") ? args.Name.Substring(0, args.Name.IndexOf(',')) : args.Name.Replace(".dll", "");
                assemblyName = assemblyName.Replace(".", "_");
                if (assemblyName.EndsWith("_resources")) return null;
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager(this.GetType().Namespace + ".Properties.Resources", Assembly.GetExecutingAssembly());
                byte[] bytes = (byte[])rm.GetObject(assemblyName);
                return System.Reflection.Assembly.Load(bytes);
            }
            catch
            {
                return null;
            }
        }

        #region << 对Sample类的操作进行事件响应 >>

        /// <summary>
        /// 样品开始读取事件响应
        /// </summary>
        /// <param name="sample">样品</param>
        private void currentSample_EvtReadDataStart(Sample sample)
        {
            // Read events can come from a worker thread; Invoke runs the same method again
            // synchronously on the UI thread, where the else branch does the work.
            if (this.InvokeRequired)
                this.Invoke(new Action(() => currentSample_EvtReadDataStart(sample)));
            else
            {
                // Events from a sample that is no longer current are ignored, so a sample that
                // keeps reading in the background does not wipe the chart.
                if (currentSample != null && currentSample.Id == sample.Id)
                    InitAll();
            }
        }

        /// <summary>
        /// 样品读取中事件响应
        /// </summary>
        /// <param name="sampleObj">样品</param>
        private void currentSample_EvtReadDataRunning(object sampleObj)
        {
            if (this.InvokeRequired)
                this.Invoke(new Action(() => currentSample_EvtReadDataRunning(sampleObj)));
            else
            {
                // The flag is checked and set only on the UI thread, so it guards against nested
                // calls there, not against other threads.
                if (!sampleEvtReadDataRunningFlg)//用于处理样品Sample的数据读取处理过程（解决重入问题）
                {
                    sampleEvtReadDataRunningFlg = true;
                    try
                    {
                        Sample sample = sampleObj as Sample;
                        // Live auto-scaling happens only while the user has not zoomed in during
                        // the test. The lock keeps the sample's end-of-run pass from changing the
                        // data while it is drawn.
                        lock (sample.CData)
                        if (!isChartEnLargedWhenTesting && !sample.TestOver && sample.CData.Idx.Count > 0)
                        {
                            if (currentSample != null && currentSample.Id == sample.Id)
                            {
                                // Live view: the window always spans every point read so far,
                                // compressed into the full display, with the Y axis autoscaled and
                                // padded.
                                SetAxisXRange(0, currentSample.CData.Idx.Count - 1);
                                currentSample.CData.SetIdxChgListByShowCnt(currentSample.CData.Idx.Count);
                                SetAxisYRange(currentSample.CData.SignalMin, currentSample.CData.SignalMax, true);
                                RefreshChartSeries(currentSample);
                                // Adds 33 compressed points of empty space on the right for the
                                // live value label; for example, 500 displayed points give an X
                                // axis maximum of 533.
                                RefreshChartXYRange(currentSample.CData.IdxChgShowCnt + 33);
                            }
                        }
                    }
                    catch(Exception exp)
                    {
                        ShowMsg(exp.ToString(),EmMsgType.Err);
                    }
                    // The flag is reset after the catch, so an exception during a redraw does not
                    // block later updates.
                    sampleEvtReadDataRunningFlg = false;
                }
            }
        }

        /// <summary>
        /// 样品结束读取事件响应
        /// </summary>
        /// <param name="sample">样品</param>
        private void currentSample_EvtReadDataEnd(Sample sample)
        {
            if (this.InvokeRequired)
                this.Invoke(new Action(() => currentSample_EvtReadDataEnd(sample)));
            else
            {
                try
                {
                    // Only the current sample switches the view to the finished layout; the
                    // auto-submit below applies to any sample whose end event arrives.
                    if (currentSample != null && currentSample.Id == sample.Id)
                    {
                        SetShowMode(EmShowMode.Single);
                        SetAxisForWholeSampleList();
                        ShowTabPage(tpElementCalc, null, false);
                        SetPeakDataGrid();
                    }

                    if (sample.AutoSubmitWhenTestOver)
                    {
                        SubmitSample(sample);
                    }
                }
                catch(Exception exp)
                {
                    ShowMsg(exp.ToString(), EmMsgType.Err);
                }
            }
        }
        #endregion

        /// <summary>
        /// ucChromatogram界面初始化
        /// </summary>
        private void InitAll()
        {
            // Removes every series, including InitChart's placeholder; GetMainSeries recreates the
            // sample curves on the next redraw.
            chart1.Series.Clear();
            selectedPeakList.Clear();
            mouseBtn = EmMouseBtn.None;
            mouseRect = Rectangle.Empty;
            ChangeCmsMode(EmCmsMode.None);
            if (overLaySampleList != null && overLaySampleList.Count > 0)
            {
                // The name and concentration columns become editable only once samples are shown;
                // nothing here makes them read-only again.
                PeakName.ReadOnly = false;
                PeakName.DefaultCellStyle.BackColor = SystemColors.Window;
                PeakWeight.ReadOnly = false;
                PeakWeight.DefaultCellStyle.BackColor = SystemColors.Window;
            }
        }
        #endregion

        #region << 界面基础功能方法 >>

        /// <summary>
        /// 设置SampleId 标签
        /// </summary>
        private void SetSampleIdLabel()
        {
            // The id label is hidden in Multi mode, where several samples share the chart, and
            // when no sample is current.
            if (showMode == EmShowMode.Multi || currentSample == null)
            {
                lblSampleId.Visible = false;
                return;
            }

            // Whether the label is shown is decided per sample; the text uses a "being generated"
            // format until TestOver is set and a finished format after that, both filled with the
            // sample Id.
            lblSampleId.Visible = currentSample.SampleIdVisible;
            if (!currentSample.TestOver)
                lblSampleId.Text = string.Format(language.GetString("样品谱图生成中"), currentSample.Id);
            else
                lblSampleId.Text = string.Format(language.GetString("样品谱图"), currentSample.Id);

        }

        /// <summary>
        /// 显示模式设置
        /// </summary>
        /// <param name="mode">显示模式</param>
        private void SetShowMode(EmShowMode mode)
        {
            // Multi disables re-identification and shows the sample list (if allowed); Single
            // enables it; SingleTesting also hides the calibration and submit buttons, because the
            // data is not final.
            switch (mode)
            {
                case EmShowMode.Multi:
                    {
                        showMode = EmShowMode.Multi;
                        ucSampleList1.Visible = multiShow_SplListVisible;
                        btnReidentifySample.Enabled = false;
                        pnlStandardSampleBtn.Visible = true;
                        break;
                    }
                case EmShowMode.Single:
                    {
                        showMode = EmShowMode.Single;
                        ucSampleList1.Visible = false;
                        btnReidentifySample.Enabled = true;
                        pnlStandardSampleBtn.Visible = true;
                        break;
                    }
                case EmShowMode.SingleTesting:
                    {
                        showMode = EmShowMode.SingleTesting;
                        ucSampleList1.Visible = false;
                        btnReidentifySample.Enabled = false;
                        pnlStandardSampleBtn.Visible = false;
                        break;
                    }
            }
            // The return button appears only in Single mode reached from an overlay of two or more
            // samples that still contains the current sample, and only when the sample list may be
            // shown.
            btnReturnToList.Visible = showMode == EmShowMode.Single && multiShow_SplListVisible && overLaySampleListBk.Count > 1 && overLaySampleListBk.Exists(spl => spl.Id == currentSample.Id);
            SetSampleIdLabel();
        }

        /// <summary>
        /// 消息框弹出
        /// </summary>
        /// <param name="msg">信息</param>
        /// <param name="msgType">模式类型</param>
        private void ShowMsg(string msg, EmMsgType msgType = EmMsgType.Err)
        {
            // Marshals to the UI thread first, so read-event handlers running on worker threads
            // can report errors.
            if (this.InvokeRequired)
                this.Invoke(new Action(() => ShowMsg(msg, msgType)));
            else
            {
                if (EvtShowMsg != null)
                {
                    EvtShowMsg(msg, msgType);
                }
            }
        }

        /// <summary>
        /// 消息框弹出
        /// </summary>
        /// <param name="msg">信息</param>
        /// <param name="msgType">消息类型</param>
        private void PopUpMsg(string msg, EmMsgType msgType = EmMsgType.Err)
        {
            // Shows only the message text in a plain MessageBox.
            MessageBox.Show(msg);
        }

        /// <summary>
        /// 显示指定TabPage页面，并隐藏或者显示其他Page
        /// </summary>
        /// <param name="tpSelected">页面pageTab</param>
        /// <param name="tpArrVisible">数组（默认显示上述页面及数组中的页面，隐藏其他页面）</param>
        /// <param name="hideOthers">如果未指明数组值，则依此参阅进行显示其他页面（true--隐藏，false--显示）</param>
        private void ShowTabPage(TabPage tpSelected, TabPage[] tpArrVisible = null, bool hideOthers = true)
        {
            // Hides every page by detaching it, then reattaches what is wanted. An explicit array
            // wins; without one, hideOthers false brings all pages back and true leaves only
            // tpSelected. tpSelected is always attached and selected last.
            pnlControl.Visible = tabVisible;
            foreach (TabPage page in tbcProcessPageList)//关闭所有TabPage
            {
                page.Parent = null;
            }
            if (tpArrVisible != null && tpArrVisible.Length > 0)
            {
                foreach (TabPage page in tpArrVisible)
                {
                    page.Parent = tbcProcess;
                }
            }
            else
            {
                if (hideOthers == false)//false可见
                {
                    foreach (TabPage page in tbcProcessPageList)
                    {
                        page.Parent = tbcProcess;
                    }
                }
            }
            tpSelected.Parent = tbcProcess;
            tbcProcess.SelectedTab = tpSelected;//将焦点置于tpSelected上
        }

        /// <summary>
        /// 保存样品文件
        /// </summary>
        /// <param name="sample">样品</param>
        private void SaveSampleFile(Sample sample)
        {
            try
            {
                // A sample without a path gets Common.SampleDir + (SaveFolderName, or today's date
                // as yyyyMMdd) + "/" + Id + ".csf". The folder is created if needed, and the path
                // is stored on the sample so later saves overwrite the same file.
                if (string.IsNullOrEmpty(sample.FilePath))
                {
                    string fileFolderPath = Common.SampleDir;
                    fileFolderPath += string.IsNullOrEmpty(sample.SaveFolderName) ? DateTime.Now.ToString("yyyyMMdd") : sample.SaveFolderName;
                    fileFolderPath += "/";
                    if (!Directory.Exists(fileFolderPath))
                    {
                        Directory.CreateDirectory(fileFolderPath);
                    }

                    sample.FilePath = fileFolderPath + sample.Id + ".csf";
                }

                // Save errors thrown here are reported through ShowMsg rather than passed to the
                // caller.
                FileSerializer.SaveObjectAsync(sample, sample.FilePath);
            }
            catch (Exception Exp)
            {
                ShowMsg(language.GetString("样品文件保存失败") + " " + Exp.ToString(), EmMsgType.Err);
            }
        }

        /// <summary>
        /// 对提交的样品进行结果处理
        /// </summary>
        private void SubmitSample(Sample sample)
        {
            if (sample.Enable && sample.TestOver)
            {
                // The sample is saved before the submit peak list is built and handed to EvtSubmit
                // handlers.
                SaveSampleFile(sample);
                sample.CreateSubmitPeakList();

                if (EvtSubmit != null)
                {
                    EvtSubmit(sample);
                }
            }
        }

        /// <summary>
        /// 依当前组分识别计算的组分列进行组分定性计算
        /// </summary>
        /// <param name="sample">当前样品</param>
        /// <returns>true--计算识别成功，false--有未识别到的组分</returns>
        private bool IdentifySample(Sample sample)
        {
            bool bAllIdentify = true;
            // The recognisable retention-time range is recomputed once per sample, before any peak
            // is identified.
            Common.CalibrationMngr.CalcIdentifyRange();//计算当前标定文件可识别的保留时间范围（多个标线的情况下可识别的以最大为基准）
            for (int i = 0; i < sample.CData.PeakList.Count; i++)
            {
                Peak p = sample.CData.PeakList[i];
                // Every peak is tried even after one fails; the result is false if any peak could
                // not be identified.
                if (!Common.CalibrationMngr.IdentifyElement(p, true))
                {
                    bAllIdentify = false;
                }
                // Only peaks of the current sample are redrawn and refreshed in the grid;
                // currentSample must be set here.
                if (sample.Id == currentSample.Id)
                {
                    DrawPeak(p);
                    SetPeakDataGridRow(p);
                }
            }
            return bAllIdentify;
        }

        /// <summary>
        /// 获取当前多个样品的组分列表
        /// </summary>
        /// <returns>组分集合</returns>
        private List<Peak> GetPeakListOfSampleList()
        {
            // Grid rows follow this order: enabled samples in overlay order, each with its peaks
            // in PeakList order.
            List<Peak> peakList = new List<Peak>();
            overLaySampleList.ForEach(spl => { if (spl.Enable) peakList.AddRange(spl.CData.PeakList); });
            return peakList;

        }

        /// <summary>
        /// 导出数据调用方法
        /// </summary>
        private void ExportData()
        {
            // Reports success only when ExportCurrentData wrote at least one file; cancelling the
            // folder dialog does nothing.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                if (ExportCurrentData(folderBrowserDialog1.SelectedPath))
                    PopUpMsg(language.GetString("谱图数据导出成功")); else PopUpMsg(language.GetString("无任何数据导出"));
            }
        }
        #endregion

        #region << 界面功能方法：ToolsClass>>

        /// <summary>
        /// 不同样品颜色设置
        /// </summary>
        /// <param name="cnt">样品序号</param>
        /// <returns>颜色</returns>
        private Color GetMultiSampleColor(int cnt)
        {
            // Index modulo the ten colours; for example, sample 13 gets colorList[3].
            int arrLen = colorList.Length;
            return colorList[cnt % arrLen];
        }

        #endregion

        #region << 多个样品叠加显示方法>>

        /// <summary>
        /// 判断当前叠加显示的样品列表中，是否存在Sample.Enable=true
        /// </summary>
        /// <returns></returns>
        private bool ExistEnableSampleInList()
        {
            // Most public axis and mouse operations start with this check, because the helpers
            // below assume at least one enabled sample.
            if (overLaySampleList == null || overLaySampleList.Count <= 0)
                return false;
            else
                return overLaySampleList.Exists(spl => spl.Enable);
        }

        /// <summary>
        /// 获取多个样品叠加显示列表中idx总数最大值
        /// </summary>
        /// <param name="maxCntSample">idx长度最大的样品</param>
        /// <returns>叠加显示样品中idx的数量</returns>
        private int GetMaxIdxCntOfOverlaySampleList(out Sample maxCntSample)
        {
            // Returns -1 and a null sample when no sample is enabled; when two samples have the
            // same length, the first one in the overlay is kept.
            maxCntSample = null;
            int maxCnt = -1;
            foreach (Sample spl in overLaySampleList)
            {
                if (spl.Enable && spl.CData.Idx.Count > maxCnt)
                {
                    maxCntSample = spl;
                    maxCnt = spl.CData.Idx.Count;
                }
            }
            return maxCnt;
        }

        /// <summary>
        /// 获取多个样品叠加显示列表中idx总数最大值
        /// </summary>
        /// <returns>叠加显示样品中idx的数量</returns>
        private int GetMaxIdxCntOfOverlaySampleList()
        {
            Sample sp;
            return GetMaxIdxCntOfOverlaySampleList(out sp);
        }

        /// <summary>
        /// 获取多个样品叠加显示列表中的Y轴显示范围（依据各样品信号的最大值和最小值）
        /// </summary>
        /// <param name="ymin">Y轴最小值</param>
        /// <param name="ymax">Y轴最大值</param>
        private void GetMaxYRangeOfOverlaySampleList(out decimal ymin, out decimal ymax)
        {
            // Starts from the int extremes, so if no sample is enabled the outputs stay at
            // int.MaxValue and int.MinValue; callers check ExistEnableSampleInList first.
            ymin = int.MaxValue; ymax = int.MinValue;
            foreach (Sample spl in overLaySampleList)
            {
                if (spl.Enable)
                {
                    if (spl.CData.SignalMin < ymin)
                        ymin = spl.CData.SignalMin;
                    if (spl.CData.SignalMax > ymax)
                        ymax = spl.CData.SignalMax;
                }
            }
        }

        /// <summary>
        /// 设置坐标轴的显示范围
        /// (修正并应用到每个样品叠加显示的样品列表中的Sample.CTrace的ShowStart和ShowCnt)
        /// </summary>
        private void SetAxisForWholeSampleList()
        {
            // Full-width view of the longest enabled sample with Y autoscaling; with no enabled
            // sample the X range is left alone and only the redraw runs.
            int maxCnt = GetMaxIdxCntOfOverlaySampleList();
            if (maxCnt > 0)
                SetAxisXRange(0, maxCnt - 1);
            SetChartBySampleProperties(maxCnt, true);
        }

        /// <summary>
        /// 处理多个样品叠加显示时的样品选中操作
        /// </summary>
        /// <param name="sampleId">样品ID</param>
        private void ucSampleList1_EvtSampleSelected(string sampleId)
        {
            // Selecting in the list only changes which sample is current and highlighted.
            MultShow_SelectSample(sampleId);
        }

        /// <summary>
        /// 处理多个样品叠加显示时的样品复选框选中操作
        /// </summary>
        /// <param name="sampleId">样品ID</param>
        /// <param name="checkedFlg">样品属性Enable</param>
        private void ucSampleList1_EvtSampleChecked(string sampleId,bool checkedFlg)
        {
            // A checkbox in the list maps directly to the sample's Enable flag.
            MultShow_CheckSample(sampleId, checkedFlg);
        }

        /// <summary>
        /// 双击叠加显示的某个样品列表选项事件响应（显示当前样品）
        /// </summary>
        /// <param name="sampleId"></param>
        private void ucSampleList1_EvtSampleDoubleClick(string sampleId)
        {
            // Double-clicking an enabled sample saves the overlay as the backup and opens that
            // sample alone in the finished view, which makes btnReturnToList visible.
            Sample sp = overLaySampleList.Find(spl => spl.Id == sampleId);
            if (sp != null && sp.Enable)
            {
                overLaySampleListBk.Clear();
                overLaySampleListBk.AddRange(overLaySampleList);
                ShowCurrentSample(sp, true);
            }
        }

        /// <summary>
        /// 从样品列表中移除样品
        /// </summary>
        /// <param name="sampleId">样品ID</param>
        private void ucSampleList1_EvtSampleRemove(string sampleId)
        {
            // The owner is told first so it can update the list the sample came from; the overlay
            // is shortened afterwards.
            if (EvtRemoveSampleFromList != null)//考虑到历史记录检索的样品列表，用户也可以删除历史记录列表中的样品，本类并不知道哪边列表与之相关联，所以删除样品通知外界处理
            {
                EvtRemoveSampleFromList(sampleId);
            }

            MultiShow_RemoveSample(sampleId);//从叠加显示的样品列表中移除样品
        }

        /// <summary>
        /// 单个样品返回到样品列表叠加显示的样品界面事件响应
        /// </summary>
        private void btnReturnToList_Click(object sender, EventArgs e)
        {
            // Rebuilds the overlay from the backup, which SetShowMode and the double-click handler
            // keep.
            ShowMultiSample(overLaySampleListBk);
        }
        #endregion

        #region << 界面图表显示用函数集（基础，选择型，刷新轴相关的）>>

        /// <summary>
        /// 初始化界面图表
        /// </summary>
        private void InitChart()
        {
            try
            {
                // Replaces the designer-created area, legend and series with a chart area set up
                // in code.
                chart1.Series.Clear();//色谱数据载入
                chart1.ChartAreas.Clear();//色谱数据区域载入
                chart1.Legends.Clear();//图例清除

                #region <<自定义chart区域的初始化处理>>
                //chart区域设置
                System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
                // Manual position in percent of the chart control: Y starts at 5 to leave a top
                // margin for labels.
                chartArea.Position.Auto = false;
                chartArea.Position.X = 0;
                chartArea.Position.Y = 5;
                chartArea.Position.Width = 99.5f;
                chartArea.Position.Height = 99.5f;

                //X轴设置
                chartArea.AxisX.Minimum = 0;
                chartArea.AxisX.Title = language.GetString("时间") + "（min）";
                chartArea.AxisX.TitleFont = this.Font;
                chartArea.AxisX.LabelStyle.IsEndLabelVisible = true;
                chartArea.AxisX.MajorGrid.Enabled = true;
                chartArea.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
                chartArea.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;


                //Y轴设置
                chartArea.AxisY.Title = language.GetString("信号") + "（" + GlobalParam.AxisYUnit + "）";
                chartArea.AxisY.TitleFont = this.Font;
                chartArea.AxisY.LabelStyle.Format = "{0.0}";
                chartArea.AxisY.LabelStyle.IsEndLabelVisible = true;
                chartArea.AxisY.MajorGrid.Enabled = true;
                chartArea.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
                chartArea.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;

                chart1.ChartAreas.Add(chartArea);

                //曲线初始化
                System.Windows.Forms.DataVisualization.Charting.Series series = new System.Windows.Forms.DataVisualization.Charting.Series("TempSeries");//加入一条曲线
                // Placeholder series with one invisible point, so the axes draw before any data;
                // its name lacks the "Sample_" prefix, so InitAll or ClearOtherSeries removes it.
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                series.Color = System.Drawing.Color.Black;
                series.Points.AddXY(120, 100);
                series.Points[0].MarkerSize = 0;

                chart1.Series.Add(series);    
                #endregion
            }
            catch (Exception exp)
            {
                ShowMsg(exp.ToString(), EmMsgType.Err);
            }
        }

        /// <summary>
        /// 依缩放后的IdxShowCnt重绘chart并刷新X坐标轴和Y坐标轴
        /// </summary>
        private void SetChartBySampleProperties()
        {
            // Redraws at the current sample's show count; currentSample must not be null.
            SetChartBySampleProperties(currentSample.CData.IdxShowCnt, false);
        }

        /// <summary>
        /// 依据IdxShowCnt绘制谱图并重设 X坐标轴和 Y坐标轴
        /// </summary>
        /// <param name="idxCnt">idx数</param>
        /// <param name="autoCalcYRange">是否重新计算IdxShowStart和IdxShowCnt之间的数据集的min和max作为Y轴的范围</param>
        private void SetChartBySampleProperties(int idxCnt, bool autoCalcYRange)//idxCnt：显示的idx数；autoCalcYRange：是否自动刷新Y轴
        {
            try
            {
                // Sentinels: the smallest minimum and largest maximum over enabled samples replace
                // them in the loop.
                int allCntInArea = 0;
                decimal yminInArea = int.MaxValue;
                decimal ymaxInArea = int.MinValue;
                bool hasEnabledSpl = false;
                overLaySampleList.ForEach(spl =>
                {
                    if (spl.Enable)
                    {
                        hasEnabledSpl = true;
                        // Every enabled sample is compressed with the same idxCnt, so all curves
                        // share one X scale measured in compressed points.
                        spl.CData.SetIdxChgListByShowCnt(idxCnt);//依据显示的idx数量计算idxChg集合
                        RefreshChartSeries(spl); //绘制chart

                        // The X axis length follows the sample with the most displayed points,
                        // plus 33 for the live label while that sample is still running and not
                        // zoomed.
                        if (spl.CData.IdxChgShowCnt > allCntInArea)
                        {
                            allCntInArea = spl.CData.IdxChgShowCnt;
                            if(!spl.TestOver&&!isChartEnLargedWhenTesting)//测试中，区域右侧扩展
                                allCntInArea += 33;
                        }
                        if (autoCalcYRange)//自动刷新Y坐标轴
                        {
                            decimal ymin = 0, ymax = 0;
                            // With autoCalcYRange the Y axis covers the union of each sample's
                            // range inside the window.
                            spl.CData.AutoCalcYRange(out ymin, out ymax);
                            if (ymin < yminInArea) yminInArea = ymin;
                            if (ymax > ymaxInArea) ymaxInArea = ymax;
                        }
                    }
                    else
                        ClearSampleMainSeries(spl);//样品不需要显示，则移除Chart中该样品的对应的Series数据集
                }
                );
                if (hasEnabledSpl)
                {
                    if (autoCalcYRange)
                        SetAxisYRange(yminInArea, ymaxInArea, true);//刷新Y轴
                    RefreshChartXYRange(allCntInArea);//刷新X轴和Y轴
                }

                // Every baseline, division and selection series is removed here, so peaks are
                // drawn again below; DrawPeak also redraws the highlight of peaks still in
                // selectedPeakList.
                ClearOtherSeries();//清除无关的Series

                // Peaks are drawn only for the current sample, and only when it is enabled and
                // finished.
                if (currentSample.Enable && currentSample.TestOver)//依据Sample样品属性Enable和TestOver来进行处理
                {
                    currentSample.CData.PeakList.ForEach(p => DrawPeak(p));
                }
            }        
            catch (Exception exp)
            {
                ShowMsg(exp.ToString(), EmMsgType.Err);
            }
        }

        /// <summary>
        /// 重绘Y坐标轴
        /// </summary>
        private void RefreshChartYRange()
        {
            // Rounds the bounds to two decimals and widens spans under 0.4 by 0.2 on each side,
            // then uses ten grid intervals. For example, 1.00 to 1.20 becomes 0.80 to 1.40 with an
            // interval of 0.06.
            double ymin = (double)ToolUtility.Round0(axisYMin, 2);
            double ymax = (double)ToolUtility.Round0(axisYMax, 2);
            if (ymax - ymin < 0.4)
            {
                ymin = ToolUtility.Round0(ymin - 0.2, 2);
                ymax = ToolUtility.Round0(ymax + 0.2, 2);
            }
            chart1.ChartAreas[0].AxisY.Minimum = ymin;
            chart1.ChartAreas[0].AxisY.Maximum = ymax;
            chart1.ChartAreas[0].AxisY.Interval = (ymax - ymin) / 10;//Y轴将区域等分成10个区域
        }

        /// <summary>
        /// 刷新X轴和Y轴
        /// </summary>
        /// <param name="allCnt"></param>
        private void RefreshChartXYRange(int allCnt)
        {
            // The X axis is measured in compressed point indices, not in time; the time text comes
            // from each point's AxisLabel. Integer division gives the interval, for example 533 /
            // 15 = 35.
            int paritition = 15; //轴线将区域等分15份
            chart1.ChartAreas[0].AxisX.Minimum = 0;
            int xmax = allCnt;
            chart1.ChartAreas[0].AxisX.Maximum = xmax;
            chart1.ChartAreas[0].AxisX.Interval = xmax / paritition;
            RefreshChartYRange();
        }

        /// <summary>
        /// 依据Sample的signalData和timeData绘制spl对应的谱图曲线
        /// </summary>
        /// <param name="spl"></param>
        private void RefreshChartSeries(Sample spl)
        {
            // Rebuilds the curve from scratch: X is the compressed index i, and Y is parsed from
            // the decimal signal text by the DataPoint constructor. The label shows the time of
            // that point.
            System.Windows.Forms.DataVisualization.Charting.Series series = GetMainSeries(spl);
            series.Points.Clear();
            for (int i = 0; i < spl.CData.IdxChgShowCnt; i++)
            {
                decimal v = spl.CData.GetCpsSignalData(i);
                string t = spl.CData.GetCpsTimeData(i).ToString("0.00");

                System.Windows.Forms.DataVisualization.Charting.DataPoint point = new System.Windows.Forms.DataVisualization.Charting.DataPoint(i, v.ToString());
                point.AxisLabel = t;
                series.Points.Add(point);

                // During an unzoomed live test, the last point is marked with a blue cross and a
                // label holding the signal value with its unit and the time in minutes.
                if (!isChartEnLargedWhenTesting&&!spl.TestOver && spl.CData.IdxChgShowCnt > 1 && i == spl.CData.IdxChgShowCnt - 1)
                {
                    point.Label = v.ToString("0.000") + " " + GlobalParam.AxisYUnit + "\n" + t + " min";
                    point.LabelBackColor = Color.White;
                    point.LabelForeColor = Color.Blue;
                    point.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Cross;
                    point.MarkerSize = 6;
                    point.MarkerColor = Color.Blue;
                }
            }
        }

        /// <summary>
        /// 取得Y轴的偏移值
        /// </summary>
        /// <param name="ymin">Y轴最小值</param>
        /// <param name="ymax">Y轴最大值</param>
        /// <returns>偏移值</returns>
        private decimal GetAxisYOffset(decimal ymin, decimal ymax)
        {
            // A tenth of the span, used as padding on each side; for example, a range of 0 to 50
            // gives 5.
            return Math.Abs(ymax - ymin) / 10;
        }

        /// <summary>
        /// 从Idx轴向时间轴进行设置：设置样品显示的Idx轴的起始位置（利用节点index进行设置）
        /// Sample属性CData.IdxShowStart=xminIdx
        /// </summary>
        /// <param name="xminIdx">X轴第一个节点Idx值（选中X轴最小值）</param>
        /// <param name="xmaxIdx">X轴最后一个节点Idx值（选中X轴最大值）</param>
        /// <param name="changeTxtboxValue">是否立即改变文本框的值</param>
        private void SetAxisXRange(int xminIdx, int xmaxIdx, bool changeTxtboxValue = true)
        {
            // Indices are in original (uncompressed) points. The start is clamped to 0 and the end
            // to the last index of the longest enabled sample. Only IdxShowStart is stored on the
            // samples; the window length is set by the idxCnt later passed to
            // SetChartBySampleProperties.
            int minIdx = xminIdx;
            int maxIdx = xmaxIdx;
            if (minIdx < 0) minIdx = 0;
            Sample maxCntSample;
            int allCnt = GetMaxIdxCntOfOverlaySampleList(out maxCntSample);//允许的最大值
            if (maxIdx > allCnt - 1) maxIdx = allCnt - 1;

            // Written to every overlay sample, enabled or not, so a sample enabled later opens at
            // the same window.
            overLaySampleList.ForEach(spl => spl.CData.IdxShowStart = minIdx);//设置叠加样品列表中每个样品的idxShowStart属性

            if (changeTxtboxValue)//立即修改界面上的显示
            {
                if (maxCntSample != null)
                {
                    // The text boxes show the longest sample's times at the clamped indices, and
                    // the new range is also sent to EvtDgtRefreshAxis.
                    minIdx = maxCntSample.CData.IdxShowStart;
                    txtXAxisMin.Text = maxCntSample.CData.TimeData[minIdx].ToString("0.00");
                    txtXAxisMax.Text = maxCntSample.CData.TimeData[maxIdx].ToString("0.00");
                    if(EvtDgtRefreshAxis!=null)
                    {
                        EvtDgtRefreshAxis(true, txtXAxisMin.Text, txtXAxisMax.Text);
                    }
                }
            }
        }

        /// <summary>
        /// 设置Y轴的范围
        /// </summary>
        /// <param name="ymin">Y轴显示范围数量的最小值</param>
        /// <param name="ymax">Y轴显示范围数量的最大值</param>
        /// <param name="addOffsetFlg">是否需要扩展显示范围</param>
        /// <param name="changeTxtboxValue">是否立即改变文本框的值</param>
        private void SetAxisYRange(decimal ymin, decimal ymax,bool addOffsetFlg,bool changeTxtboxValue=true)
        {
            // With addOffsetFlg, a range whose padded span reaches GlobalParam.YMinRange is padded
            // by a tenth of the span on each side (0 to 50 becomes -5 to 55). A smaller range is
            // instead forced to exactly YMinRange, starting a tenth of YMinRange below ymin; with
            // YMinRange 1, 0.2 to 0.3 becomes 0.1 to 1.1.
            axisYMin = ymin;
            axisYMax = ymax;
            if(addOffsetFlg)
            {               
                decimal offset = GetAxisYOffset(axisYMin, axisYMax);
                if (axisYMax - axisYMin + offset * 2 >= GlobalParam.YMinRange)
                {
                    axisYMin = ToolUtility.Round0(axisYMin - offset, 2);//Y轴显示的最小值
                    axisYMax = ToolUtility.Round0(axisYMax + offset, 2);//Y轴显示的最大值
                }
                else
                {                    
                    decimal offsetResult = GlobalParam.YMinRange / 10;
                    axisYMin = axisYMin - offsetResult;
                    axisYMax = axisYMin + GlobalParam.YMinRange;
                }
            }
            if(changeTxtboxValue)
            {
                // The text boxes show one decimal while the chart keeps the two-decimal values.
                txtYAxisMin.Text = axisYMin.ToString("0.0");
                txtYAxisMax.Text = axisYMax.ToString("0.0");
                if (EvtDgtRefreshAxis != null)
                {
                    EvtDgtRefreshAxis(false, txtYAxisMin.Text, txtYAxisMax.Text);
                }
            }
        }
        #endregion

        #region << 界面图表显示用函数集（各种绘制>>

        /// <summary>
        /// 获取指定样品的主色谱曲线Series
        /// </summary>
        /// <param name="sampleId">样品id</param>
        /// <returns>对应样品的Series（Series用于画谱图）</returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetMainSeries(string sampleId)
        {
            // Lookup only, returning null if the curve has not been created; DrawMarker relies on
            // RefreshChartSeries having created it earlier.
            string seriesName = "Sample_" + sampleId;
            return chart1.Series.FindByName(seriesName);
        }

        /// <summary>
        /// 获取指定样品的主色谱曲线Series
        /// </summary>
        /// <param name="sample"></param>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetMainSeries(Sample sample)//返回相应Sample的Series，如果chart已经有相应值则直接返回，否则创建一个新的Series返回
        {
            // Creates the curve series on first use. The colour is set again on every call, so a
            // change of current sample turns the old current curve back to its colour and the new
            // one black at the next redraw.
            string seriesName = "Sample_" + sample.Id;
            System.Windows.Forms.DataVisualization.Charting.Series series = chart1.Series.FindByName(seriesName);
            if (series == null)
            {
                series = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName);
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                series.BorderWidth = sampleSeriesSize;
                chart1.Series.Add(series);
            }

            if (currentSample != null && currentSample.Id == sample.Id)
            {
                series.Color = Color.Black;
            }
            else
            {
                series.Color = sample.LineColor;
            }
            return series;
        }

        /// <summary>
        /// 获取峰底线的Series
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetBaseLineSeries(Peak p)
        {
            // Baseline series start with two empty points; DrawPeak replaces them by index instead
            // of clearing, so the dashed segment is updated in place.
            string seriesName = "BaseLine_" + p.ID;
            System.Windows.Forms.DataVisualization.Charting.Series series = chart1.Series.FindByName(seriesName);
            if (series == null)
            {
                series = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName);
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                series.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
                series.Color = p.LeftBottom.Color;
                series.Points.Add(new System.Windows.Forms.DataVisualization.Charting.DataPoint());
                series.Points.Add(new System.Windows.Forms.DataVisualization.Charting.DataPoint());
                chart1.Series.Add(series);
            }
            return series;
        }

        /// <summary>
        /// 获取半峰宽线的Series
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetHalfWidthSeries(Peak p)
        {
            string seriesName = "HalfWidth_" + p.ID;
            System.Windows.Forms.DataVisualization.Charting.Series series = chart1.Series.FindByName(seriesName);
            if (series == null)
            {
                series = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName);
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                series.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
                series.Color = p.LeftBottom.Color;
                series.Points.Add(new System.Windows.Forms.DataVisualization.Charting.DataPoint());
                series.Points.Add(new System.Windows.Forms.DataVisualization.Charting.DataPoint());
                chart1.Series.Add(series);
            }
            return series;
        }

        /// <summary>
        /// 获取峰宽线的Series
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetWidthSeries(Peak p,bool leftSide)
        {
            string sideStr = leftSide ? "left_" : "right_";
            string seriesName = "Width_"+ sideStr + p.ID;
            System.Windows.Forms.DataVisualization.Charting.Series series = chart1.Series.FindByName(seriesName);
            if (series == null)
            {
                series = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName);
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                series.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
                series.Color = p.LeftBottom.Color;
                series.Points.Add(new System.Windows.Forms.DataVisualization.Charting.DataPoint());
                series.Points.Add(new System.Windows.Forms.DataVisualization.Charting.DataPoint());
                chart1.Series.Add(series);
            }
            return series;
        }

        /// <summary>
        /// 峰组分分割线的Series
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetPeakDivisionSeries(Peak p)
        {
            // Vertical line at the left edge of a peak in a vertical split, from the curve down to
            // the baseline; set up the same way as the baseline series.
            string seriesName = "Division_" + p.ID;
            System.Windows.Forms.DataVisualization.Charting.Series series = chart1.Series.FindByName(seriesName);
            if (series == null)
            {

                series = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName);
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                series.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
                series.Color = p.LeftBottom.Color;
                series.Points.Add(new System.Windows.Forms.DataVisualization.Charting.DataPoint());
                series.Points.Add(new System.Windows.Forms.DataVisualization.Charting.DataPoint());
                chart1.Series.Add(series);
            }
            return series;
        }

        /// <summary>
        /// 获取选中峰的Series
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private System.Windows.Forms.DataVisualization.Charting.Series GetSelectedPeakSeries(Peak p)
        {
            // An existing highlight is cleared instead of recreated, so redrawing a selected peak
            // does not add its points twice.
            string seriesName = "SelectedPeak_" + p.ID;
            System.Windows.Forms.DataVisualization.Charting.Series series = chart1.Series.FindByName(seriesName);
            if (series == null)
            {

                series = new System.Windows.Forms.DataVisualization.Charting.Series(seriesName);
                series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
                series.Color = Color.Blue;
                series.BorderWidth = sampleSeriesSize+1;
                chart1.Series.Add(series);
            }
            else
            {
                series.Points.Clear();
            }
            return series;
        }

        /// <summary>
        /// 仅保留Sample相关的Series,清除其他非Sample的Series
        /// </summary>
        private void ClearOtherSeries()
        {
            // Matching series are collected first and the collection is rebuilt, because changing
            // a collection during foreach throws.
            if (chart1.Series.Count > 0)
            {
                List<System.Windows.Forms.DataVisualization.Charting.Series> list = new List<System.Windows.Forms.DataVisualization.Charting.Series>();
                foreach (System.Windows.Forms.DataVisualization.Charting.Series s in chart1.Series)
                {
                    if(s.Name.StartsWith("Sample_"))
                        list.Add(s);
                }

                chart1.Series.Clear();
                list.ForEach(s => chart1.Series.Add(s));
            }
        }

        /// <summary>
        /// 清除Sample的主曲线Series
        /// </summary>
        /// <param name="sample"></param>
        private void ClearSampleMainSeries(Sample sample)
        {
            // Used for disabled samples so their curve disappears from the overlay.
            string seriesName = "Sample_" + sample.Id;
            System.Windows.Forms.DataVisualization.Charting.Series series = chart1.Series.FindByName(seriesName);
            if (series != null)
            {
                chart1.Series.Remove(series);
            }
        }
        #endregion

        #region << 界面图表显示用函数集（DataGridView相关>>

        /// <summary>
        /// 查找峰对应的DataGrid记录
        /// </summary>
        /// <param name="p">峰</param>
        /// <returns>行对象</returns>
        private DataGridViewRow GetPeakRelatedDgvRow(Peak p)
        {
            // Linear scan that returns the first row whose PeakID text matches, or null when the
            // peak has no row.
            for (int i = 0; i < dgvPeakList.Rows.Count; i++)
            {
                if (dgvPeakList.Rows[i].Cells["PeakID"].Value.ToString() == p.ID)
                {
                    return dgvPeakList.Rows[i];
                }
            }
            return null;
        }

        /// <summary>
        /// DataGrid的Layout设置
        /// </summary>
        private void SetPeakDataGrid()
        {
            // Rows are added one by one and filled by index, so row i always matches peakList[i].
            if (EvtRefreshPeakDataGridLayout != null)
            {
                EvtRefreshPeakDataGridLayout();
            }

            dgvPeakList.Rows.Clear();
            List<Peak> peakList = GetPeakListOfSampleList();
            if (peakList.Count > 0)
            {
                for (int i = 0; i < peakList.Count; i++)
                {
                    dgvPeakList.Rows.Add();
                    SetPeakDataGridRow(peakList[i], dgvPeakList.Rows[i]);
                }
                // Clears the first-cell selection the grid makes when rows are added, so a reload
                // does not look like a peak was picked.
                dgvPeakList.Rows[0].Cells[0].Selected = false;
            }
        }

        /// <summary>
        /// 设置彩谱组分定量显示区域中的某一行（指定行的对象）
        /// </summary>
        /// <param name="p">需要显示的峰</param>
        /// <param name="row">表格行</param>
        private void SetPeakDataGridRow(Peak p, DataGridViewRow row)
        {
            // Concentration text: any value above 0 is shown as "0.00" (12.3 becomes "12.30"). A
            // named peak of a test sample without a concentration shows "not calibrated" when it
            // has no formula and "not detected" when it has one; every other case stays empty.
            if (EvtRefreshPeakDataGridRowLayout != null)
            {
                EvtRefreshPeakDataGridRowLayout(p.Parent.Id, p.ID);
            }
            if (p.Parent != null)
            {
                row.Cells["SampleId"].Value = p.Parent.Id;
            }
            row.Cells["PeakID"].Value = p.ID;
            row.Cells["PeakName"].Value = p.Name;

            string concentrationStr = "";
            if (p.Concentration > 0)
                concentrationStr = p.Concentration.ToString("0.00");//浓度
            else if (p.Parent.SampleType == EmSampleType.TestSample && !string.IsNullOrEmpty(p.Name))
            {
                if (string.IsNullOrEmpty(p.CalibrationFormula))
                    concentrationStr = language.GetString("未标定");
                else
                    concentrationStr = language.GetString("未检出");
            }
            row.Cells["PeakWeight"].Value = concentrationStr;

            row.Cells["PeakTopTime"].Value = p.TopTimeStr;
            row.Cells["PeakHeight"].Value = p.Height.ToString("0.00");
            // When AreaOffset is set, the cell shows gross and net area, for example "1500.00 /
            // 1400.00".
            if (p.AreaOffset != 0)//如果设置偏移值，则峰面积后需带上净峰面积
            {
                row.Cells["PeakArea"].Value = p.Area.ToString("0.00") + " / " + p.AreaNet.ToString("0.00");
            }
            else
            {
                row.Cells["PeakArea"].Value = p.Area.ToString("0.00");
            }
            row.Cells["CalibrationFormula"].Value = p.CalibrationFormula;
        }

        /// <summary>
        /// 设置彩谱组分定量显示区域中的某一行（已有相关对象）
        /// </summary>
        /// <param name="p">需要显示的峰</param>
        private void SetPeakDataGridRow(Peak p)
        {
            // Finds the row by peak id; used after identification and boundary edits, when the
            // grid already holds the peak.
            SetPeakDataGridRow(p, GetPeakRelatedDgvRow(p));
        }
        #endregion

        #region << 界面图表显示用函数集（峰的绘制>>

        /// <summary>
        /// 绘制峰标记
        /// </summary>
        /// <param name="pp"></param>
        /// <param name="visible"></param>
        private void DrawMarker(PeakPoint pp, bool visible = true)
        {
            // Only points inside the current compressed window (IdChgValid) of a peak that belongs
            // to a sample are marked. The marker sits on that sample's curve point, and only the
            // top point carries the text label.
            if (pp.IdChgValid && pp.Parent.Parent != null)
            {
                System.Windows.Forms.DataVisualization.Charting.DataPoint pt = GetMainSeries(pp.Parent.Parent.Id).Points[pp.IdChg];

                if (visible)
                {
                    if (pp.PeakPointType == EmPeakPoint.Top)
                    {
                        pt.Label = pp.Label;
                    }
                    else
                    {
                        pt.Label = "";
                    }
                    pt.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
                    pt.MarkerSize = 4;
                    pt.MarkerColor = pp.Color;
                    pt.LabelForeColor = pp.Color;
                }
                else
                {
                    pt.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.None;
                    pt.Label = "";
                }
            }
        }

        /// <summary>
        /// 绘制峰
        /// </summary>
        /// <param name="p">峰对象</param>
        private void DrawPeak(Peak p)
        {
            // A peak that lies entirely outside the window (its right bottom before it or its left
            // bottom after it) is not drawn at all.
            if (p.IdChgLeftInvalid(p.RightBottom.IdChg) || p.IdChgRightInvalid(p.LeftBottom.IdChg))
                return;

            if (selectedPeakList.Exists(sp => sp == p))
            {
                DrawSeletedPeak(p);
            }

            DrawMarker(p.LeftBottom);
            // In a vertical split the inner boundaries are shared, so only the rightmost peak of
            // the group marks its right bottom.
            if(!p.isVerticalMergedPeak || ((VerticalPeakGroup)p.PeakGroupMngr.LastGroup).RightPeak==p)
                DrawMarker(p.RightBottom);
            DrawMarker(p.Top);
            
            //计算峰底基线
            int idxStart = p.LeftBottom.IdChg;
            int idxEnd = p.RightBottom.IdChg;
            decimal idxStartBaseLineValue = p.GetChgBaseLineValue(idxStart);
            decimal idxEndBaseLineValue = p.GetChgBaseLineValue(idxEnd);
            if (p.IdChgLeftInvalid(p.LeftBottom.IdChg))
            {
                idxStart = 0; idxStartBaseLineValue = p.GetChgBaseLineValue(idxStart);
            }
            else if(p.isVerticalMergedPeak)
            {
                // For a peak in a vertical split, a division line is drawn at the left bottom when
                // the curve there is more than 0.00001 away from the baseline.
                decimal headPointY = currentSample.CData.GetCpsSignalData(idxStart);
                decimal baseLineY = idxStartBaseLineValue;
                if (Math.Abs(headPointY - baseLineY) > 0.00001M)//起始点和基线有差异则应绘制分割线
                {
                    System.Windows.Forms.DataVisualization.Charting.Series seriesDivision = GetPeakDivisionSeries(p);
                    seriesDivision.Points[0] = new System.Windows.Forms.DataVisualization.Charting.DataPoint(idxStart, headPointY.ToString());
                    seriesDivision.Points[1] = new System.Windows.Forms.DataVisualization.Charting.DataPoint(idxStart, baseLineY.ToString());
                }
            }
            if (p.IdChgRightInvalid(p.RightBottom.IdChg))
            {
                idxEnd = currentSample.CData.IdxChgShowCnt - 1; idxEndBaseLineValue = p.GetChgBaseLineValue(idxEnd);
            }

            //draw baseLine          
            System.Windows.Forms.DataVisualization.Charting.Series series = GetBaseLineSeries(p);//不做清空处理，下面用set方法设置点值
            // Equal ends, for example when both are clipped to the same edge, leave the baseline
            // series with its placeholder points.
            if (idxStart != idxEnd)
            {
                series.Points[0] = new System.Windows.Forms.DataVisualization.Charting.DataPoint(idxStart, idxStartBaseLineValue.ToString());//set方法
                series.Points[1] = new System.Windows.Forms.DataVisualization.Charting.DataPoint(idxEnd, idxEndBaseLineValue.ToString());//直线是采用两个点的连线方法
            }
        }

        /// <summary>
        /// 绘制选中峰（当前样品）
        /// </summary>
        /// <param name="p"></param>
        private void DrawSeletedPeak(Peak p)
        {
            if (p.IdChgLeftInvalid(p.RightBottom.IdChg) || p.IdChgRightInvalid(p.LeftBottom.IdChg))
                return;

            // Traces the peak's back signal at every displayed index between the clipped bottoms
            // to draw the blue highlight.
            int minId = p.IdChgLeftInvalid(p.LeftBottom.IdChg) ? 0 : p.LeftBottom.IdChg;
            int maxId = p.IdChgRightInvalid(p.RightBottom.IdChg) ?currentSample.CData.IdxChgShowCnt-1: p.RightBottom.IdChg;
            System.Windows.Forms.DataVisualization.Charting.Series series = GetSelectedPeakSeries(p);
            for (int i = minId; i <= maxId; i++)
            {
                series.Points.AddXY(i, p.GetChgBackSignal(i));
            }
        }
        #endregion

        #region << 选中项处理函数集>>

        /// <summary>
        /// 依据选择结果更新Peak对应的DataGrid的选中项
        /// </summary>
        /// <param name="p">峰</param>
        /// <param name="selected">已选中</param>
        private void SelectPeakDataGridRow(Peak p, bool selected)
        {
            // Suppresses dgvPeakList_SelectionChanged while this method changes the selection,
            // then allows it again.
            dgvSelChgEvtRunnable = false;

            DataGridViewRow row = GetPeakRelatedDgvRow(p);
            if (row != null)
            {
                if (selected)
                {
                    // Scrolls the row into view and selects its first cell, the sample id column.
                    dgvPeakList.FirstDisplayedCell = row.Cells["PeakName"];
                    row.Cells[0].Selected = true;
                }
                else
                {
                    for (int i = 0; i < row.Cells.Count; i++)
                    {
                        row.Cells[i].Selected = false;
                    }
                }
            }

            dgvSelChgEvtRunnable = true;
        }

        /// <summary>
        /// 选择当前样品的某个峰
        /// </summary>
        /// <param name="p">峰</param>
        /// <param name="changeDgvSelection">是否改变列表中的选中项</param>
        private void SelectPeak(Peak p, bool changeDgvSelection = true)
        {
            // Peaks already selected (by ID) are ignored; the list is sorted by Top.Id after each
            // add.
            if (p != null && !selectedPeakList.Exists(sp => sp.ID == p.ID)) //p 在此函数中一定是当前sample中的峰
            {
                selectedPeakList.Add(p); selectedPeakList.Sort((p1,p2)=>p1.Top.Id.CompareTo(p2.Top.Id));
                // If the peak lies outside the window (allowing one CompressRate of margin), the
                // window moves so it starts at the peak's left bottom with the same width. For
                // example, start 0, count 1000, rate 2 and a left bottom at 1500 give 1002 <=
                // 1500, so the view moves to 1500..2499, clamped to the sample end.
                if (p.Parent.CData.IdxShowStart+ p.Parent.CData.CompressRate >= p.RightBottom.Id || p.Parent.CData.IdxShowStart + p.Parent.CData.IdxShowCnt + p.Parent.CData.CompressRate <= p.LeftBottom.Id)
                {
                    int minIdx = p.LeftBottom.Id;
                    SetAxisXRange(minIdx,minIdx+p.Parent.CData.IdxShowCnt-1);//修正X轴的位置(依据峰的位置修正显示区域，以峰左下角位置为新显示的起始点）
                    SetChartBySampleProperties(p.Parent.CData.IdxShowCnt, false);//重定位新区域
                }
                DrawSeletedPeak(p);
                if (changeDgvSelection)
                {
                    SelectPeakDataGridRow(p, true);
                    if (EvtSelectPeakInChart != null)
                    {
                        EvtSelectPeakInChart(p);
                    }
                }
            }
        }

        /// <summary>
        /// 选择某一范围内的峰
        /// </summary>
        /// <param name="peakPointIdx1">峰范围端1的idx</param>
        /// <param name="peakPointIdx2">峰范围端2的idx</param>
        /// <returns>true--存在峰选中，false--无满足峰</returns>
        private bool SelectPeakRange(int peakPointIdx1, int peakPointIdx2)
        {
            // The range is in original indices and inclusive; a peak is taken when its top falls
            // inside it, whatever its bottoms are.
            int minIdx = peakPointIdx1, maxIdx = peakPointIdx2;
            if (peakPointIdx1 > peakPointIdx2)
            {
                minIdx = peakPointIdx2;
                maxIdx = peakPointIdx1;
            }

            bool result = false;
            currentSample.CData.PeakList.ForEach(p =>
              {
                  if (p.Top.Id >= minIdx && p.Top.Id <= maxIdx)
                  {
                      SelectPeak(p, true);
                      result = true;
                  }
              });
            return result;
        }

        /// <summary>
        /// 取消选择当前样品的某个峰
        /// </summary>
        /// <param name="p">选中峰</param>
        private void UnSelectPeak(Peak p)
        {
            // Removes one peak from the selection, its highlight series and its grid selection.
            if (selectedPeakList.Exists(sp => sp.ID == p.ID))
            {
                selectedPeakList.Remove(p);
                System.Windows.Forms.DataVisualization.Charting.Series series = chart1.Series.FindByName("SelectedPeak_" + p.ID);
                if (series != null)
                {
                    chart1.Series.Remove(series);
                }
                SelectPeakDataGridRow(p, false);
            }
        }

        /// <summary>
        /// 取消选择所有峰
        /// </summary>
        /// <param name="changeDgvSelection">是否改变列表中的选中项</param>
        private void UnSelectPeak(bool changeDgvSelection = true)
        {
            // Removes every highlight series by name prefix, so highlights left behind by earlier
            // redraws are removed too.
            List<System.Windows.Forms.DataVisualization.Charting.Series> removeSeries = new List<System.Windows.Forms.DataVisualization.Charting.Series>();
            foreach (System.Windows.Forms.DataVisualization.Charting.Series series in chart1.Series)
            {
                if (series.Name.StartsWith("SelectedPeak_"))
                {
                    removeSeries.Add(series);
                }
            }
            removeSeries.ForEach(s => chart1.Series.Remove(s));

            if (changeDgvSelection)
                selectedPeakList.ForEach(p => SelectPeakDataGridRow(p, false));

            selectedPeakList.Clear();
        }

        /// <summary>
        /// 判断是否为已选中的峰
        /// </summary>
        /// <param name="p">峰对象</param>
        /// <returns>true--是，false--否</returns>
        private bool IsSelectedPeak(Peak p)
        {
            return selectedPeakList.Exists(ptmp => ptmp.ID == p.ID);
        }

        /// <summary>
        /// 删除峰（将选中项组分删除）
        /// </summary>
        /// <param name="isManualOper">是否是人为手工操作</param>
        private void DeletePeak(bool isManualOper = false)
        {
            // Collects each deleted peak's direct parent once, clears the peak's group membership
            // and removes it from the current sample.
            List<Peak> parentList = new List<Peak>();
            selectedPeakList.ForEach(
                sp =>
                {
                    Peak parentPeak = sp.GetDirectParentPeak();
                    if (parentPeak != null)
                    {
                        if(!parentList.Exists(p=>p.ID==parentPeak.ID))
                        {
                            parentList.Add(parentPeak);
                        }
                    }
                    sp.PeakGroupMngr.Clear();
                    currentSample.CData.PeakList.Remove(sp);
                });
            UnSelectPeak(true);
            // A parent left with no children loses its tangent group; every collected parent then
            // recomputes its properties.
            parentList.ForEach(parentPeak => 
            {
                List<Peak> childList = parentPeak.GetAllChildPeak();
                if (childList == null || childList.Count <= 0)
                    parentPeak.PeakGroupMngr.RemoveTangentPeakGroup();
                parentPeak.UpdateProperties();
            });            
            SetPeakDataGrid();
            SetChartBySampleProperties();
        }

        /// <summary>
        /// 添加峰
        /// </summary>
        /// <param name="peakPointIdx1">框选范围端1</param>
        /// <param name="peakPointIdx2">框选范围端2</param>
        /// <param name="isManualOper">是否是人为手工操作</param>
        /// <returns></returns>
        private bool AddPeak(int peakPointIdx1, int peakPointIdx2, bool isManualOper = false)
        {
            // Order is normalised first. A range that contains an existing top is rejected. A
            // range that crosses an existing bottom is trimmed to end there; for example, with a
            // peak 100..200 (top 150), a drag over 180..300 becomes 200..300.
            int minIdx = peakPointIdx1, maxIdx = peakPointIdx2;
            if (peakPointIdx1 > peakPointIdx2)
            {
                minIdx = peakPointIdx2;
                maxIdx = peakPointIdx1;
            }
            for (int i = 0; i < currentSample.CData.PeakList.Count; i++)
            {
                Peak p = currentSample.CData.PeakList[i];
                if (p.Top.Id >= minIdx && p.Top.Id <= maxIdx) //框选范围内已有峰顶则不添加
                    return false;

                //调整允许添加的区域边界线
                if (minIdx < p.RightBottom.Id && maxIdx > p.RightBottom.Id)
                {
                    minIdx = p.RightBottom.Id;
                }
                else if (minIdx < p.LeftBottom.Id && maxIdx > p.LeftBottom.Id)
                {
                    maxIdx = p.LeftBottom.Id;
                }
            }

            // The new peak starts with both bottoms at the range ends and the top at minIdx; the
            // list is sorted by top before UpdatePeakPropertiesWhenAdd works out the real
            // properties from the neighbouring peaks.
            Peak np = new Peak(currentSample);
            PeakPoint pp = new PeakPoint(EmPeakPoint.Bottom, minIdx);
            np.LeftBottom = pp;
            pp = new PeakPoint(EmPeakPoint.Bottom, maxIdx);
            np.RightBottom = pp;
            pp = new PeakPoint(EmPeakPoint.Top, minIdx);
            np.Top = pp;

            currentSample.CData.PeakList.Add(np);
            currentSample.CData.PeakList.Sort((p1, p2) => p1.Top.Id.CompareTo(p2.Top.Id));
            currentSample.UpdatePeakPropertiesWhenAdd(np);//默认加上的峰无需参考其他手工操作，直接参考左右相邻峰进行识别

            Peak parentPeak = np.GetDirectParentPeak();
            // Only the first child of a parent creates a tangent group; later children reuse it.
            if (parentPeak != null)//新增峰存在父峰时，若父峰仅有此一个子峰则为父峰建立切线峰组
            {
                if (parentPeak.GetAllChildPeak().Count == 1)
                {
                    TangentPeakGroup tpg = new TangentPeakGroup(parentPeak);//建组
                    parentPeak.PeakGroupMngr.AddGroup(tpg);
                }
                parentPeak.UpdateProperties();//更新父峰属性
            }
            SetPeakDataGrid();
            SetChartBySampleProperties();
            return true;
        }

        /// <summary>
        /// 绘制鼠标移动区域
        /// </summary>
        private void DrawMouseRectangle()
        {
            // Reversible XOR frame in screen coordinates: drawing the same rectangle twice erases
            // it, so MouseMove draws the old frame again before resizing and MouseUp draws once to
            // clear it.
            Rectangle rectToScreen = pnlChart.RectangleToScreen(mouseRect);
            ControlPaint.DrawReversibleFrame(rectToScreen, Color.Transparent, FrameStyle.Dashed);
        }
        #endregion

        #region <<chart1的事件响应处理（左键单击、左键双击、左键按下、左键移动、左键弹起、右键弹起,及右键菜单事件响应）>>

        /// <summary>
        /// 应用到手工调整峰的底部坐标
        /// </summary>
        /// <param name="p">峰</param>
        /// <param name="pBottom">左/右峰bottom节点</param>
        private void ChangePeakBottomPosition(Peak p, EmPeakBottom pBottom, int newId)
        {
            // Moves the bottom, recomputes the peak, refreshes its grid row and redraws the whole
            // chart.
            p.ChangeBottomPosition(pBottom, newId);
            p.UpdateProperties();
            SetPeakDataGridRow(p);
            SetChartBySampleProperties();
        }
        /// <summary>
        /// chart鼠标点击
        /// </summary>
        private void chart1_MouseClick(object sender, MouseEventArgs e)
        {
            // A press with more than five moves counts as a drag handled by MouseUp, not as a
            // click.
            if (mouseMovedCnt > 5) return;            
            if (!ExistEnableSampleInList())            
                return;
               
            if (showMode == EmShowMode.Multi)
                return;
            if (e.Button == MouseButtons.Left)//左键点击
            {
                // Ctrl+left click on a finished sample moves a bottom of the first selected peak;
                // other selected peaks are deselected first.
                if (currentSample.TestOver && selectedPeakList.Count > 0 && (ModifierKeys & Keys.Control) == Keys.Control)//单击选中峰时并按下Ctrl键，则可以手动调整峰的起始和结束坐标
                {
                    Peak p = selectedPeakList[0];
                    if (selectedPeakList.Count > 1)//如果选中多个峰则取消其他峰的选取
                    {
                        UnSelectPeak(true);
                        SelectPeak(p,true);
                    }
                    // The pixel is converted to a compressed index; clicks on the first or last
                    // displayed point are ignored.
                    int id = (int)Math.Floor(chart1.ChartAreas[0].AxisX.PixelPositionToValue(e.X));//启动坐标X
                    if (id > 0 && id < currentSample.CData.IdxChgShowCnt - 1)//落在允许区域内(不包括最左边和最右边)
                    {
                        int idOrg = currentSample.CData.IdxCompressToOri(id);//压缩后的idx转化为对应的原始idx
                        decimal y = Convert.ToDecimal(chart1.ChartAreas[0].AxisY.PixelPositionToValue(e.Y));//起始Y坐标
                        // The click must be within ±10 signal units of the curve at that original
                        // index and must not be on the peak top.
                        if (idOrg != p.Top.Id && y + 10 >= currentSample.CData.SignalData[idOrg] && y - 10 <= currentSample.CData.SignalData[idOrg])//落在允许范围内（点击位置的坐标落在峰的原始坐标范围内）
                        {
                            // The allowed range starts as the whole record and is cut at the top:
                            // a click left of the top edits the left bottom up to Top-1, a click
                            // right of it edits the right bottom from Top+1.
                            int minId = 0, maxId = currentSample.CData.Idx[currentSample.CData.Idx.Count - 1];
                            int oldId = 0;//原有值（待变化值）

                            if (idOrg < p.Top.Id)//此处取得修改坐标范围指导线
                            {
                                maxId = p.Top.Id - 1; oldId = p.LeftBottom.Id;
                            }
                            else
                            {
                                minId = p.Top.Id + 1; oldId = p.RightBottom.Id;
                            }

                            // The nearest peak to the left caps the range at its right bottom, or
                            // at its top+1 when it shares a vertical or tangent group with this
                            // peak.
                            Peak smPeak = currentSample.CData.PeakList.FindLast(ptmp => ptmp.Top.Id < oldId);//查找距离左侧最近的峰，以确定左侧的可操作区域
                            if (smPeak != null && smPeak.ID != p.ID)
                            {
                                int id1 = smPeak.RightBottom.Id;
                                if ((smPeak.isVerticalMergedPeak && ((VerticalPeakGroup)smPeak.PeakGroupMngr.LastGroup).InGroup(p)) || (smPeak.isTangetMergedPeak && ((TangentPeakGroup)smPeak.PeakGroupMngr.LastGroup).isChildOfGroup(p)))
                                {
                                    id1 = smPeak.Top.Id + 1;
                                }
                                minId = id1; 
                            }

                            // Mirror of the left rule: the nearest peak to the right caps the
                            // range at its left bottom, or at its top-1 when grouped with this
                            // peak.
                            Peak gPeak = currentSample.CData.PeakList.Find(ptmp => ptmp.Top.Id > oldId);//查找距离右侧最近的峰，以确定右侧的可操作区域
                            if (gPeak != null && gPeak.ID != p.ID)
                            {
                                int id1 = gPeak.LeftBottom.Id;
                                if ((gPeak.isVerticalMergedPeak && ((VerticalPeakGroup)gPeak.PeakGroupMngr.LastGroup).InGroup(p)) || (gPeak.isTangetMergedPeak && ((TangentPeakGroup)gPeak.PeakGroupMngr.LastGroup).isChildOfGroup(p)))
                                {
                                    id1 = gPeak.Top.Id - 1;
                                }
                                maxId = id1; 
                            }

                            // A child peak can never move outside its parent's bottoms.
                            Peak pParent = p.GetDirectParentPeak();
                            if(pParent!=null)
                            {
                                if (minId < pParent.LeftBottom.Id)
                                    minId = pParent.LeftBottom.Id;
                                if (maxId > pParent.RightBottom.Id)
                                    maxId = pParent.RightBottom.Id;
                            }

                            if (idOrg >= minId && idOrg <= maxId)//落在界线范围内可修正
                            {
                                // In a vertical group the neighbour shares the moved boundary, so
                                // its opposite bottom moves to the same index unless this peak is
                                // at the edge of the group.
                                int pIdx=currentSample.GetIdxInPeakList(p);
                                if (idOrg < p.Top.Id)//修正左侧坐标
                                {
                                    ChangePeakBottomPosition(p, EmPeakBottom.Left, idOrg);
                                    if (p.isVerticalMergedPeak && !p.AtGroupLeftSide)
                                        ChangePeakBottomPosition(currentSample.CData.PeakList[pIdx-1], EmPeakBottom.Right, idOrg);
                                }
                                else//修正右侧坐标
                                {
                                    ChangePeakBottomPosition(p, EmPeakBottom.Right, idOrg);
                                    if (p.isVerticalMergedPeak && !p.AtGroupRightSide)
                                        ChangePeakBottomPosition(currentSample.CData.PeakList[pIdx+1], EmPeakBottom.Left, idOrg);
                                }
                            }
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)//右键点击
            {
                if (readOnly)
                    return;

                if (currentSample.TestOver)
                {
                    // In add or select mode a right click only offers cancel; otherwise the normal
                    // menu is shown with items enabled from the selection.
                    switch (contextMenuMode)
                    {
                        case EmCmsMode.添加峰:
                        case EmCmsMode.选择峰:
                            {
                                cmsCancel.Show(PointToScreen(new System.Drawing.Point(e.X, e.Y)));
                                break;
                            }
                        default:
                            {
                                // Delete is allowed only when no selected peak is part of a group;
                                // split needs at least one grouped peak; the three merge and
                                // overlap actions need two or more selected peaks.
                                bool enabled = selectedPeakList.Count > 0;
                                bool enableMultiChk = selectedPeakList.Count > 1;
                                bool existMultiPeakOfParent = selectedPeakList.Exists(sp=>!sp.isSinglePeak);
                                取消选择ToolStripMenuItem.Enabled = enabled;
                                删除选中峰ToolStripMenuItem.Enabled = enabled&&!existMultiPeakOfParent;
                                峰分离ToolStripMenuItem.Enabled = existMultiPeakOfParent;
                                峰重叠垂直分割ToolStripMenuItem.Enabled = enableMultiChk;
                                峰重叠前切拖尾分割ToolStripMenuItem.Enabled = enableMultiChk;
                                峰合并ToolStripMenuItem.Enabled = enableMultiChk;
                                cmsNormal.Show(PointToScreen(new System.Drawing.Point(e.X, e.Y)));
                                break;
                            }
                    }
                }
                else if (!currentSample.SampleIdVisible)//在样品测试中，右键需要相应的菜单处理。
                {
                    // During a test the reset/export menu appears only for samples whose id label
                    // is hidden.
                    cmsTesting.Show(PointToScreen(new System.Drawing.Point(e.X, e.Y)));
                }
            }
        }

        /// <summary>
        /// chart鼠标双击
        /// </summary>
        private void chart1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click selects a peak in a finished sample; Ctrl is excluded because
            // Ctrl+click edits boundaries.
            if (mouseMovedCnt > 5) return;
            if (!ExistEnableSampleInList())            
                return;

            if (currentSample==null|| !currentSample.TestOver)
                return;
            if (e.Button == MouseButtons.Left && (ModifierKeys & Keys.Control) != Keys.Control)//排除Ctrl键按下，为手动调试起始坐标支持
            {
                int idX = (int)Math.Floor(chart1.ChartAreas[0].AxisX.PixelPositionToValue(e.X));
                decimal idY = Convert.ToDecimal(chart1.ChartAreas[0].AxisY.PixelPositionToValue(e.Y));
                // Takes the first peak whose compressed range contains the click and whose band
                // between baseline and curve contains its Y value.
                Peak tmp = currentSample.CData.PeakList.Find(ptmp => idX >= ptmp.LeftBottom.IdChg && idX <= ptmp.RightBottom.IdChg //双击的位置应该落在峰内
                    && idY >= ptmp.GetChgBaseLineValue(idX) && idY <= ptmp.GetChgBackSignal(idX));

                if (tmp != null)
                {
                    // Shift toggles the peak in the current selection; a plain double-click
                    // replaces the selection.
                    if ((ModifierKeys & Keys.Shift) == Keys.Shift) //Shift+双击左键变更峰的选取
                    {
                        if (IsSelectedPeak(tmp))
                        {
                            UnSelectPeak(tmp);
                        }
                        else
                        {
                            SelectPeak(tmp, true);
                        }
                    }
                    else
                    {
                        UnSelectPeak(true);
                        SelectPeak(tmp, true);
                    }
                    ChangeCmsMode(EmCmsMode.已选中峰);
                }
            }
        }

        /// <summary>
        /// chart鼠标移动
        /// </summary>
        private void chart1_MouseMove(object sender, MouseEventArgs e)
        {
            // Counts every move, including hovering, so the click handlers can tell a drag from a
            // click.
            mouseMovedCnt++;
            if (mouseBtn == EmMouseBtn.LeftBtn)
            {
                DrawMouseRectangle();
                mouseRect.Width = e.X - mouseRect.Left;
                mouseRect.Height = e.Y - mouseRect.Top;

                DrawMouseRectangle();
            }
            else if (mouseBtn == EmMouseBtn.RightBtn)
            {
                if (!ExistEnableSampleInList())
                    return;
                
                // Right-drag pans Y once the pointer is more than 10 px from the press point. The
                // step is dy × span / (height × 10); for example, 50 px on a span of 100 in a 500
                // px chart moves by 1. The press point is not updated, so every move event pans
                // again while the pointer stays away.
                if (Math.Abs(e.Y - mouseRect.Top) > 10)//Y上下移动
                {
                    decimal yminOfAllSpl, ymaxOfAllSpl;
                    GetMaxYRangeOfOverlaySampleList(out yminOfAllSpl, out ymaxOfAllSpl);
                    decimal offset = GetAxisYOffset(yminOfAllSpl, ymaxOfAllSpl);

                    decimal ymin = axisYMin, ymax = axisYMax;
                    decimal stepY = (e.Y - mouseRect.Top) * (ymax - ymin) / (chart1.ClientSize.Height * 10);//值要除以10，e.Y变化间隔为10的倍数

                    // Panning stops at the overall signal range of enabled samples plus one offset
                    // on either side.
                    if ((stepY > 0 && ymax + stepY <= ymaxOfAllSpl + offset) || (stepY < 0 && ymin + stepY >= yminOfAllSpl - offset))
                    {
                        ymin = ymin + stepY;
                        ymax = ymax + stepY;

                        SetAxisYRange(ymin, ymax, false);
                        RefreshChartYRange();
                    }
                }
                // Horizontal pan in original indices, using integer pixel maths then CompressRate
                // / 10. For example, 100 px × 500 points / 1000 px = 50, and 4 × 50 / 10 = 20, so
                // the window start moves 20 points left when dragging right.
                if (Math.Abs(e.X - mouseRect.Left) > 10)
                {
                    Sample maxLenSpl;
                    int allCntOfAllSpl = GetMaxIdxCntOfOverlaySampleList(out maxLenSpl);
                    int minX = maxLenSpl.CData.IdxShowStart;

                    decimal stepX = (e.X - mouseRect.Left) * maxLenSpl.CData.IdxChgShowCnt / chart1.ClientSize.Width;
                    stepX = maxLenSpl.CData.CompressRate * stepX / 10;//值要除以10，e.X变化间隔为10的倍数
                    if (stepX != 0 && minX - stepX >= 0 && minX - stepX + maxLenSpl.CData.IdxShowCnt <= allCntOfAllSpl)
                    {
                        minX = minX - (int)stepX;
                        SetAxisXRange(minX, minX + maxLenSpl.CData.IdxShowCnt - 1);
                        SetChartBySampleProperties(maxLenSpl.CData.IdxShowCnt, false);//重定位新区域
                    }
                    // While zoomed during a live test, each pan restarts the five-second timer, so
                    // autoscaling resumes only after the user stops moving.
                    if (!maxLenSpl.TestOver && isChartEnLargedWhenTesting)
                    {
                        resetTimerTestingAutoReduce();
                    }
                }
            }
        }

        /// <summary>
        /// chart鼠标按下
        /// </summary>
        private void chart1_MouseDown(object sender, MouseEventArgs e)
        {
            // Left press starts a rubber band and confines the cursor to the chart panel until
            // release; right press records the pan origin.
            mouseMovedCnt = 0;
            if (!ExistEnableSampleInList())
                return;

            if (e.Button == MouseButtons.Left)
            {
                mouseBtn = EmMouseBtn.LeftBtn;
                Cursor.Clip = pnlChart.RectangleToScreen(new Rectangle(0, 0, pnlChart.ClientSize.Width - 1, pnlChart.ClientSize.Height - 1));//将光标移动锁定到pnlChart区域内
                mouseRect = new Rectangle(e.X, e.Y, 0, 0);
            }
            else if (e.Button == MouseButtons.Right)
            {
                mouseBtn = EmMouseBtn.RightBtn;
                mouseRect = new Rectangle(e.X, e.Y, 0, 0);
            }
        }

        /// <summary>
        /// chart鼠标弹起
        /// </summary>
        private void chart1_MouseUp(object sender, MouseEventArgs e)
        {
            mouseMovedCnt = 0;
            if (mouseBtn == EmMouseBtn.LeftBtn)
            {
                // Releases the cursor clip before any early return, so the cursor is never left
                // confined.
                Cursor.Clip = Rectangle.Empty;
                DrawMouseRectangle();//清除选择框线

                if (!ExistEnableSampleInList())
                    return;
                
                Sample maxCntSample = null;
                Int32 allCntOfAllSpl = GetMaxIdxCntOfOverlaySampleList(out maxCntSample);//当前图表显示的所有sample的idx最大值

                // Both drag ends are converted to compressed indices (floor and ceiling) and then
                // to original indices on the longest sample.
                int fromIdx = maxCntSample.CData.IdxCompressToOri((int)Math.Floor(chart1.ChartAreas[0].AxisX.PixelPositionToValue(mouseRect.Left)));//x轴起始位置的idx(压缩前的idx)
                int toIdx = maxCntSample.CData.IdxCompressToOri((int)Math.Ceiling(chart1.ChartAreas[0].AxisX.PixelPositionToValue(e.X)));//x轴最后位置的idx(压缩前的idx)

                // Drags narrower than 20 px or mapping to one index are ignored. Otherwise the
                // mode decides whether the drag adds a peak, selects peaks, or zooms: rightwards
                // zooms in, leftwards zooms out.
                if (Math.Abs(mouseRect.Width) > 20 && fromIdx != toIdx)//排除误操作（鼠标移动超过20个点的范围）
                {
                    if (contextMenuMode == EmCmsMode.添加峰)
                    {
                        if (AddPeak(fromIdx, toIdx, true))
                        {
                            ChangeCmsMode(EmCmsMode.None);//恢复正常显示模式
                        }
                    }
                    else if (contextMenuMode == EmCmsMode.选择峰)
                    {
                        if (SelectPeakRange(fromIdx, toIdx))
                        {
                            ChangeCmsMode(EmCmsMode.已选中峰);
                        }
                    }
                    else
                    {
                        if (mouseRect.Width > 20) //正值表示为放大操作
                        {
                            // Zooming in happens only when points are compressed (CompressRate
                            // above 1), because an uncompressed view already shows every point.
                            if (maxCntSample.CData.CompressRate > 1)//当前是经过压缩才会执行放大操作
                            {
                                if(!maxCntSample.TestOver)
                                {
                                    isChartEnLargedWhenTesting = true;
                                    resetTimerTestingAutoReduce();  
                                }

                                // A window that would run past the end is shifted left; with 2000
                                // points and a drag from 1500 to 2100, the width is 600, so the
                                // start becomes 1400 and the view 1400..1999.
                                int fromToDiff = toIdx - fromIdx;
                                int allToRightDiff = allCntOfAllSpl - fromToDiff;
                                if (allToRightDiff >= 0 && allToRightDiff < fromIdx)
                                {
                                    fromIdx = allToRightDiff;
                                }

                                SetAxisXRange(fromIdx, fromIdx + fromToDiff - 1);
                                // The Y range comes from the drag rectangle and is reordered,
                                // because the drag may go upwards.
                                decimal fromY = Convert.ToDecimal(chart1.ChartAreas[0].AxisY.PixelPositionToValue(mouseRect.Top));
                                decimal toY = Convert.ToDecimal(chart1.ChartAreas[0].AxisY.PixelPositionToValue(e.Y));
                                if (toY < fromY)
                                {
                                    decimal temY = fromY;
                                    fromY = toY;
                                    toY = temY;
                                }
                                SetAxisYRange(fromY, toY, false);
                                SetChartBySampleProperties(fromToDiff, false);//重定位新区域
                            }
                        }
                        else if (mouseRect.Width < -20) //负值表示为缩小操作
                        {
                            // Zooming out during a test returns to live autoscaling; on a finished
                            // sample it shows the full range with Y autoscaling.
                            if(!maxCntSample.TestOver)
                            {
                                isChartEnLargedWhenTesting = false;
                                timerTestingAutoReduce.Stop();
                            }
                            else
                            {
                                SetAxisForWholeSampleList();
                            }
                        }
                    }
                }
                mouseRect = Rectangle.Empty;
                mouseBtn = EmMouseBtn.None;
            }
            else if (mouseBtn == EmMouseBtn.RightBtn)
            {
                mouseRect = Rectangle.Empty;
                mouseBtn = EmMouseBtn.None;
            }
        }

        /// <summary>
        /// 重启测试中连续操作后自动还原的Timer
        /// </summary>
        private void resetTimerTestingAutoReduce()
        {
            // Stopping before starting restarts the full 5000 ms countdown.
            if (timerTestingAutoReduce.Enabled)
            {
                timerTestingAutoReduce.Stop();
            }
            timerTestingAutoReduce.Start();
        }

        /// <summary>
        /// Timer，测试中连续操作后自动还原
        /// </summary>
        private void timerTestingAutoReduce_Tick(object sender, EventArgs e)
        {
            // Ends the test-time zoom; the next running-data event rescales to the whole live
            // curve.
            isChartEnLargedWhenTesting = false;
            timerTestingAutoReduce.Stop();
        }

        #region << 右键菜单事件处理集 >>

        /// <summary>
        /// 切换菜单显示的模式
        /// </summary>
        /// <param name="contextMenuMode"></param>
        private void ChangeCmsMode(EmCmsMode contextMenuMode)
        {
            // A cross cursor marks the two drag modes in which the next left drag adds or selects
            // peaks.
            this.contextMenuMode = contextMenuMode;
            if (contextMenuMode == EmCmsMode.添加峰 || contextMenuMode == EmCmsMode.选择峰)
            {
                chart1.Cursor = Cursors.Cross;
            }
            else
            {
                chart1.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// cmsNormal的添加峰菜单选项响应
        /// </summary>
        private void 添加峰ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears the selection and waits for a left drag; MouseUp returns to None once a peak
            // is added.
            UnSelectPeak(true);
            ChangeCmsMode(EmCmsMode.添加峰);
        }

        /// <summary>
        /// cmsNormal的选择峰菜单选项响应
        /// </summary>
        private void 选择峰ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears the selection; MouseUp switches to 已选中峰 when the dragged range selects at
            // least one peak.
            UnSelectPeak(true);
            ChangeCmsMode(EmCmsMode.选择峰);
        }

        /// <summary>
        /// cmsCancel的取消操作菜单选项响应
        /// </summary>
        private void 取消操作ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ChangeCmsMode(EmCmsMode.None);
        }

        /// <summary>
        /// cmsNormal的取消选择菜单选项响应
        /// </summary>
        private void 取消选择ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clears the chart and grid selection and leaves any drag mode.
            UnSelectPeak(true);
            ChangeCmsMode(EmCmsMode.None);
        }

        /// <summary>
        /// cmsNormal的删除选中峰菜单选项响应
        /// </summary>
        private void 删除选中峰ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Asks first with a single-peak or "n peaks" message built from the count; deletion
            // happens only on Yes.
            int selectedCnt = selectedPeakList.Count;
            if (selectedCnt > 0)
            {
                string msg = selectedCnt == 1 ? language.GetString("确认删除选中的峰") : string.Format(language.GetString("确认删除选中的个峰"), selectedCnt);

                DialogResult result = MessageBox.Show(msg, UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    DeletePeak(true);
                    ChangeCmsMode(EmCmsMode.None);
                }
            }
        }

        /// <summary>
        /// 垂直分割峰菜单选项响应
        /// </summary>
        private void 峰重叠垂直分割ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The sample regroups the selected peaks; the chart is redrawn but the grid is not
            // rebuilt here.
            currentSample.VerticalMergeToPeakGroup(selectedPeakList);
            SetChartBySampleProperties();
        }

        /// <summary>
        /// 拖尾分割峰菜单选项响应
        /// </summary>
        private void 峰重叠前切拖尾分割ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            currentSample.TangentMergeToPeakGroup(selectedPeakList);
            SetChartBySampleProperties();
        }

        /// <summary>
        /// 重叠峰分离菜单选项响应
        /// </summary>
        private void 峰分离ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            currentSample.BreakUpPeakGroup(selectedPeakList, true);
            SetChartBySampleProperties();
        }

        /// <summary>
        /// 峰合并菜单选项响应
        /// </summary>
        private void 峰合并ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Merging requires at least two selected peaks that follow each other directly in
            // PeakList (the selection is sorted by top), and every member of a selected peak's
            // vertical group must also be selected; otherwise nothing happens.
            if (selectedPeakList.Count <= 1)
                return;
            for(int i=0;i<selectedPeakList.Count;i++)
            {
                Peak p = selectedPeakList[i];
                int idx = currentSample.GetIdxInPeakList(p);
                if (i<selectedPeakList.Count-1 && selectedPeakList[i+1].ID!=currentSample.CData.PeakList[idx+1].ID)
                {
                    return;
                }
                if (p.isVerticalMergedPeak)
                {
                    List<Peak> peakList=((VerticalPeakGroup)p.PeakGroupMngr.LastGroup).PeakList;
                    foreach (Peak ptmp in peakList)
                        if (!selectedPeakList.Contains(ptmp))
                            return;
                }
            }
            // Bottoms are reset to their automatic positions before the ends are read, so the
            // merged peak spans from the first peak's automatic left bottom to the last peak's
            // automatic right bottom.
            selectedPeakList.ForEach(p => p.SetPeakBottomToAutoId(false));
            Peak firstPeak = selectedPeakList[0];
            Peak lastPeak = selectedPeakList[selectedPeakList.Count - 1];

            // The peak references are taken before DeletePeak clears the selection; AddPeak then
            // builds one peak over the whole span.
            DeletePeak(false);
            AddPeak(firstPeak.LeftBottom.Id, lastPeak.RightBottom.Id, false);
        }

        /// <summary>
        /// 重置曲线菜单选项响应
        /// </summary>
        private void 重置曲线ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Resets the running sample; the start-of-read event that may follow clears the chart
            // through InitAll.
            currentSample.Init();
        }

        /// <summary>
        /// 数据导出菜单选项响应
        /// </summary>
        private void 数据导出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExportData();
        }

        /// <summary>
        /// cmsNormal的数据导出菜单选项响应
        /// </summary>
        private void 数据导出ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ExportData();
        }
        #endregion

        #endregion

        #region << 界面各控件事件响应方法[validate，button等]， >>

        /// <summary>
        /// 组分列表的选中项变化的响应
        /// </summary>
        private void dgvPeakList_SelectionChanged(object sender, EventArgs e)//跟Peak对应起来
        {
            // Runs only for user selections. All selected row indices are gathered (one per
            // selected cell, so rows can repeat), the chart selection is cleared without touching
            // the grid, and each row's peak is looked up by ID among the enabled samples.
            if (dgvSelChgEvtRunnable && dgvPeakList.SelectedCells.Count > 0)
            {
                List<int> rows = new List<int>();
                for (int i = 0; i < dgvPeakList.SelectedCells.Count; i++)
                {
                    rows.Add(dgvPeakList.SelectedCells[i].RowIndex);
                }

                string sampleIdBefore = currentSample.Id;
                UnSelectPeak(false);
                for (int i = 0; i < rows.Count; i++)
                {
                    object o = dgvPeakList.Rows[rows[i]].Cells["PeakID"].Value;
                    if (o != null)
                    {
                        #region 通过查找定位PeakId值寻找对应峰对象
                        List<Peak> peakList = GetPeakListOfSampleList();
                        Peak p = peakList.Find(ptmp => ptmp.ID == o.ToString());
                        if (p != null)
                        {
                            // A peak from another sample makes the list control highlight that
                            // sample; SelectPeak(false) then draws it without changing the grid or
                            // raising EvtSelectPeakInChart.
                            if (p.Parent.Id != sampleIdBefore)
                            {
                                ucSampleList1.SetSelectedSample(p.Parent.Id);
                            }
                            SelectPeak(p, false);
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// 界面上的组分浓度数据变化事件响应，便于手动编辑
        /// </summary>
        private void dgvPeakList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Finds the sample and the peak from the hidden SampleId and PeakID cells of the
            // edited row.
            Sample spl = overLaySampleList.Find(splp => splp.Id == dgvPeakList.Rows[e.RowIndex].Cells["SampleId"].Value.ToString());
            if (spl != null)
            {
                Peak p = spl.CData.PeakList.Find(ptmp => ptmp.ID == dgvPeakList.Rows[e.RowIndex].Cells["PeakId"].Value.ToString());
                object o = dgvPeakList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                if (e.ColumnIndex == dgvPeakList.Columns["PeakWeight"].Index)
                {
                    decimal val = 0;
                    // An empty cell is accepted as 0; text that is not a number brings up a
                    // message and puts the old concentration back.
                    if (o != null && !string.IsNullOrEmpty(o.ToString()) && !decimal.TryParse(o.ToString(), out val))
                    {
                        PopUpMsg(language.GetString("浓度输入有误"), EmMsgType.Err);
                        dgvPeakList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = p.Concentration;
                        return;
                    }

                    p.Concentration = val;
                    dgvPeakList.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = val;

                    // Fill-down: if the edited cell is still selected and the next row's
                    // concentration is empty, the same value is copied there. For example,
                    // entering 5 in row 2 with row 3 empty also sets row 3 to 5.
                    if (dgvPeakList.SelectedCells.Count > 0 && dgvPeakList.SelectedCells[0].RowIndex == e.RowIndex && dgvPeakList.SelectedCells[0].ColumnIndex == e.ColumnIndex && e.RowIndex + 1 < dgvPeakList.Rows.Count)
                    {
                        p = overLaySampleList.Find(splp => splp.Id == dgvPeakList.Rows[e.RowIndex + 1].Cells["SampleId"].Value.ToString()).CData.PeakList.Find(ptmp => ptmp.ID == dgvPeakList.Rows[e.RowIndex + 1].Cells["PeakId"].Value.ToString());
                        if (dgvPeakList.Rows[e.RowIndex + 1].Cells["PeakWeight"].Value == null || string.IsNullOrEmpty(dgvPeakList.Rows[e.RowIndex + 1].Cells["PeakWeight"].Value.ToString()))
                        {                            
                            p.Concentration = val;
                            dgvPeakList.Rows[e.RowIndex + 1].Cells["PeakWeight"].Value = val;
                        }
                    }
                }
                else if (e.ColumnIndex == dgvPeakList.Columns["PeakName"].Index)
                {
                    // A changed name goes through RefreshPeakLabel so the chart label follows the
                    // grid.
                    string name = o == null ? "" : o.ToString();
                    if (name != p.Name)
                    {
                        RefreshPeakLabel(p,name);
                    }
                }
            }
        }

        /// <summary>
        /// 组分浓度列Enter操作处理
        /// </summary>      
        private void dgvPeakList_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in an editable concentration cell copies the previous row's numeric value into
            // the selected row, but only when the selected row is empty; for example, 2.5 above an
            // empty row puts 2.5 in it.
            if (e.KeyChar == '\r' && !PeakWeight.ReadOnly && dgvPeakList.SelectedCells.Count > 0 && dgvPeakList.SelectedCells[0].ColumnIndex == dgvPeakList.Columns["PeakWeight"].Index)
            {
                decimal val = 0;
                int rowIdx = dgvPeakList.SelectedCells[0].RowIndex;
                Sample spl = overLaySampleList.Find(splp => splp.Id == dgvPeakList.Rows[rowIdx].Cells["SampleId"].Value.ToString());
                if (spl != null && rowIdx > 0 && dgvPeakList.Rows[rowIdx - 1].Cells["PeakWeight"].Value != null && decimal.TryParse(dgvPeakList.Rows[rowIdx - 1].Cells["PeakWeight"].Value.ToString(), out val))
                {
                    if (dgvPeakList.Rows[rowIdx].Cells["PeakWeight"].Value == null || string.IsNullOrEmpty(dgvPeakList.Rows[rowIdx].Cells["PeakWeight"].Value.ToString()))
                    {
                        Peak p = spl.CData.PeakList.Find(ptmp => ptmp.ID == dgvPeakList.Rows[rowIdx].Cells["PeakId"].Value.ToString());
                        p.Concentration = val;
                        dgvPeakList.Rows[rowIdx].Cells["PeakWeight"].Value = val;
                    }
                }
            }
        }

        /// <summary>
        /// “组分计算”按钮响应
        /// </summary>
        private void btnCalcConcentration_Click(object sender, EventArgs e)
        {
            // Identifies every enabled overlay sample and warns when at least one peak could not
            // be identified or has no calibration.
            bool bRes = IdentifyConcentrationOfSample();
            if (!bRes)
            {
                PopUpMsg(language.GetString("部分组分无法识别或者尚未标定"), EmMsgType.Warning);
            }
        }

        /// <summary>
        /// “数据提交”按钮响应
        /// </summary>
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // A returned Id names the first enabled sample that has no named peak with a
            // concentration; samples before it are already submitted.
            string unusedSampleId = SubmitAllSample();
            if (!string.IsNullOrEmpty(unusedSampleId))
                PopUpMsg(string.Format(language.GetString("请录入样品的组分浓度数据"), unusedSampleId), EmMsgType.Err);
        }

        /// <summary>
        /// “标定显示”按钮响应
        /// </summary>
        private void btnOpenCalibration_Click(object sender, EventArgs e)
        {
            OpenFrmCalibration();
        }

        /// <summary>
        /// “标定采用”按钮响应
        /// </summary>
        private void btnSetToCalibration_Click(object sender, EventArgs e)
        {
            // Asks before adding samples whose calibration curves already exist, because those
            // curves will be replaced; No cancels.
            if (HasExpressionRelatedSample())
            {
                if (MessageBox.Show(language.GetString("已生成的相关标线将自动删除是否继续"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
            }
            if (!SetAllSampleToCalibration())
            {
                PopUpMsg(language.GetString("标定采用失败请检查组分浓度设置"), EmMsgType.Err);
            }
        }

        /// <summary>
        /// 依据全局参数设置界面显示
        /// </summary>
        /// <param name="reloadTxt"></param>
        private void ChangeLayoutByGlobleParam(bool reloadTxt)
        {
            #region <<Layout>>           
            // The axis title and unit label always follow GlobalParam; the input controls are
            // overwritten only when reloadTxt is true.
            chart1.ChartAreas[0].AxisY.Title = language.GetString("信号") + "（" + GlobalParam.AxisYUnit + "）";
            lblChromatogramYUnit.Text = GlobalParam.AxisYUnit;
            #endregion

            #region <<Calculator>>
            if (reloadTxt)
            {
                txtGPPeakIdentifyWidth.Text = GlobalParam.PeakIdentifyWidth.ToString();
                txtGPPeakStartTime.Text = GlobalParam.PeakStartTime.ToString();
                txtGPPeakMinArea.Text = GlobalParam.PeakMinArea.ToString();
                txtGPPeakMinWidth.Text = GlobalParam.PeakMinWidth.ToString();
                rbFixed.Checked = GlobalParam.TopIdentifyOffsetType == EmTopIdentifyOffsetType.Fixed;
                rbHalfWidth.Checked = GlobalParam.TopIdentifyOffsetType == EmTopIdentifyOffsetType.HalfWidth;
                rbPeakWidth.Checked = GlobalParam.TopIdentifyOffsetType == EmTopIdentifyOffsetType.PeakWidth;
                rbPeakBottom.Checked = GlobalParam.TopIdentifyOffsetType == EmTopIdentifyOffsetType.PeakBottom;
                txtGPFixedValue.Text = GlobalParam.TopIdentifyOffset.ToString();
                // The fixed offset box is editable only with the fixed mode, and the "zero during
                // test" option only when signal zeroing is on.
                txtGPFixedValue.Enabled = rbFixed.Checked;


                txtGPAxisYUnit.Text = GlobalParam.AxisYUnit.ToString();
                txtGpFilterLen.Text = GlobalParam.FilterLen.ToString();
                ckbPeakVerticalMerge.Checked = GlobalParam.PeakVerticalMerge;
                ckbSignalFromZero.Checked = GlobalParam.SignalFromZero;
                ckbSignalFromZeroWhenTesting.Checked = GlobalParam.SignalFromZeroWhenTesting;
                ckbSignalFromZeroWhenTesting.Enabled = ckbSignalFromZero.Checked;
            }
            #endregion
        }

        /// <summary>
        /// “保存参数”按钮响应
        /// </summary>
        private void btnSaveGlobalPrm_Click(object sender, EventArgs e)
        {
            #region  <<设置参数取得及有效性验证>>
            // Default values; each TryParse overwrites its variable, and the fixed offset is
            // parsed only when the fixed mode is checked.
            decimal peakIdentifyWidth = 0.05M;
            decimal peakStartTime = 0;
            decimal peakMinArea = 5000;
            decimal peakMinWidth = 2;
            decimal offsetValue = 1;
            int filterLen = 1;
            string axisYUnit = "mV";
            bool verticalMerge = ckbPeakVerticalMerge.Checked;
            bool singalFromZero = ckbSignalFromZero.Checked;
            bool singalFromZeroWhenTesting = ckbSignalFromZeroWhenTesting.Checked;
            axisYUnit = txtGPAxisYUnit.Text.Trim();
            // All numeric fields must parse and the unit must be non-empty, otherwise nothing is
            // saved and an error is shown.
            if (!(decimal.TryParse(txtGPPeakIdentifyWidth.Text, out peakIdentifyWidth) && decimal.TryParse(txtGPPeakStartTime.Text, out peakStartTime)&& 
                decimal.TryParse(txtGPPeakMinArea.Text, out peakMinArea) && decimal.TryParse(txtGPPeakMinWidth.Text, out peakMinWidth) &&
                
                (!rbFixed.Checked || decimal.TryParse(txtGPFixedValue.Text, out offsetValue)) && 
                int.TryParse(txtGpFilterLen.Text, out filterLen) && 
                !string.IsNullOrEmpty(axisYUnit)))
            {
                PopUpMsg(language.GetString("全局参数输入有误"), EmMsgType.Err);
                return;
            }
            // If no offset mode is checked, the stored mode is kept.
            EmTopIdentifyOffsetType topIdentifyOffsetType = GlobalParam.TopIdentifyOffsetType;
            if (rbHalfWidth.Checked)
            {
                topIdentifyOffsetType = EmTopIdentifyOffsetType.HalfWidth;
            }
            else if (rbFixed.Checked)
            {
                topIdentifyOffsetType = EmTopIdentifyOffsetType.Fixed;
            }
            else if (rbPeakWidth.Checked)
            {
                topIdentifyOffsetType = EmTopIdentifyOffsetType.PeakWidth;
            }
            else if (rbPeakBottom.Checked)
            {
                topIdentifyOffsetType = EmTopIdentifyOffsetType.PeakBottom;
            }
            #endregion

            #region <<保存与否判断，保存/不保存参数设置的相关处理>>
            // Answering No reloads the parameters from file and resets the inputs, discarding
            // unsaved edits.
            DialogResult result = MessageBox.Show(language.GetString("是否保存全局参数"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo);
            if (result == DialogResult.No)
            {
                #region <<对放弃保存参数的相关设置进行修改（仅在用户选择“No”要求不保存时）>>
                string peakCellar = GlobalParam.LoadGlobalParamFile();
                if (!string.IsNullOrEmpty(peakCellar))
                {
                    PopUpMsg(peakCellar, EmMsgType.Err);
                }
                else
                    ChangeLayoutByGlobleParam(true);
                #endregion
            }
            else
            {
                // Negative entries are stored as their absolute value; for example, -5000 becomes
                // 5000.
                GlobalParam.PeakIdentifyWidth = Math.Abs(peakIdentifyWidth);
                GlobalParam.PeakStartTime = Math.Abs(peakStartTime);
                GlobalParam.PeakMinArea = Math.Abs(peakMinArea);
                GlobalParam.PeakMinWidth = Math.Abs(peakMinWidth);
                GlobalParam.TopIdentifyOffsetType = topIdentifyOffsetType;
                GlobalParam.TopIdentifyOffset = Math.Abs(offsetValue);
                GlobalParam.FilterLen = Math.Abs(filterLen);
                GlobalParam.AxisYUnit = axisYUnit;
                GlobalParam.PeakVerticalMerge = verticalMerge;
                GlobalParam.SignalFromZero = singalFromZero;
                GlobalParam.SignalFromZeroWhenTesting = singalFromZeroWhenTesting;
                // After a successful save only the axis title and unit labels are refreshed; the
                // inputs keep the text the user typed.
                string strMsg = GlobalParam.SaveGlobalParamFile();
                if (!string.IsNullOrEmpty(strMsg))
                {
                    PopUpMsg(strMsg, EmMsgType.Err);
                }
                else
                    ChangeLayoutByGlobleParam(false);
            }
            #endregion
        }

        /// <summary>
        /// “重新识别”按钮响应
        /// </summary>
        private void btnReidentifySample_Click(object sender, EventArgs e)
        {
            // After confirmation, recomputes the current sample's data and switches to the global
            // parameter page.
            if (currentSample != null)
            {
                DialogResult result = MessageBox.Show(language.GetString("是否根据全局参数重新识别当前样品的组分信息"), UILanguage.GetCommonString("确认"), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    currentSample.ReloadCData();
                    tbcProcess.SelectedTab = tpGlobalParam;
                }
            }
        }

        /// <summary>
        /// “固定值”单选按钮响应
        /// </summary>
        private void rbFixed_CheckedChanged(object sender, EventArgs e)
        {
            txtGPFixedValue.Enabled = rbFixed.Checked;
        }

        /// <summary>
        /// “默认标线”按钮响应
        /// </summary>
        private void btnDefCalibration_Click(object sender, EventArgs e)
        {
            OpenFrmCalibration();
        }

        /// <summary>
        /// “系统评价”按钮响应
        /// </summary>
        private void btnSysAssess_Click(object sender, EventArgs e)
        {
            OpenFrmSysAssess();
        }

        /// <summary>
        /// “起始值置零”多选按钮响应
        /// </summary>
        private void ckbSignalFromZero_CheckedChanged(object sender, EventArgs e)
        {
            ckbSignalFromZeroWhenTesting.Enabled = ckbSignalFromZero.Checked;
        }

        /// <summary>
        /// “X轴刷新”按钮响应
        /// </summary>
        private void btnRefreshAxisX_Click(object sender, EventArgs e)
        {
            // Validates the typed times, showing a message for bad input, before RefreshAxisX
            // applies the same limits.
            float minVal = 0, maxVal = 0;
            if (!(float.TryParse(txtXAxisMin.Text, out minVal) && float.TryParse(txtXAxisMax.Text, out maxVal) && minVal >= 0 && minVal < maxVal))
            {
                PopUpMsg(language.GetString("时间X轴范围值输入有误"), EmMsgType.Err);
                return;
            }

            RefreshAxisX(minVal, maxVal);
        }  

        /// <summary>
        /// “Y轴刷新”按钮响应
        /// </summary>
        private void btnRefreshAxisY_Click(object sender, EventArgs e)
        {
            // The decimal values are passed on as float to RefreshAxisY.
            decimal minVal = 0, maxVal = 0;
            if (!(decimal.TryParse(txtYAxisMin.Text, out minVal) && decimal.TryParse(txtYAxisMax.Text, out maxVal) &&  minVal < maxVal))
            {
                PopUpMsg(language.GetString("信号Y轴范围值输入有误"), EmMsgType.Err);
                return;
            }

            RefreshAxisY((float)minVal, (float)maxVal);
        }

        /// <summary>
        /// “X轴满屏”按钮响应
        /// </summary>
        private void btnFullAxisX_Click(object sender, EventArgs e)
        {
            FullAxisX();
        }

        /// <summary>
        /// “Y轴满屏”按钮响应
        /// </summary>
        private void btnFullAxisY_Click(object sender, EventArgs e)
        {
            FullAxisY();
        }

        /// <summary>
        /// “数据导出”按钮响应
        /// </summary>
        private void btnExportData_Click(object sender, EventArgs e)
        {
            ExportData();
        }

        /// <summary>
        /// ”升起/隐藏“按钮响应
        /// </summary>
        private void btnTabUpDown_Click(object sender, EventArgs e)
        {
            // "∧" marks the collapsed state: clicking expands to tabMaxHeight and enables the
            // tabs; otherwise the panel drops to tabMinHeight and the tabs are disabled. The
            // signed tabMoveStep records the direction for the animation tick.
            if (btnTabUpDown.Text == "∧")
            {
                btnTabUpDown.Text = "∨";
                tabMoveStep = 30;
                pnlControl.Height = tabMaxHeight; tbcProcess.Enabled = true;
            }
            else
            {
                btnTabUpDown.Text = "∧";
                tabMoveStep = -30;
                pnlControl.Height = tabMinHeight; tbcProcess.Enabled = false;
            }
        }

        /// <summary>
        /// Tab升降功能Timer响应
        /// </summary>
        private void timerTabAppearence_Tick(object sender, EventArgs e)
        {
            // Moves the panel height 30 px per tick toward the limit and clamps it there; for
            // example, 20 goes to 50, 80, 110, 140, then 160, where the step resets and the timer
            // stops.
            if (tabMoveStep != 0)
            {
                int step = pnlControl.Height;
                step += tabMoveStep;
                if (step < tabMinHeight)
                    step = tabMinHeight;
                if (step > tabMaxHeight)
                    step = tabMaxHeight;

                pnlControl.Height = step;
                if (step == tabMinHeight || step == tabMaxHeight)
                {
                    tabMoveStep = 0;
                    timerTabAppearence.Enabled = false;
                }
            }
        }        
        #endregion

        #region <<Delegate>>

        /// <summary>
        /// 向外部请求处理相关委托
        /// </summary>
        /// <param name="msg">消息</param>
        /// <param name="msgType"></param>
        public delegate void DgtShowMsg(string msg, EmMsgType msgType);
        public delegate void DgtSubmit(Sample sample);
        public delegate void DgtRemoveSampleFromList(string sampleId);
        public delegate void DgtRefreshPeakDataGridLayout();
        public delegate void DgtRefreshPeakDataGridRowLayout(string sampleId, string peakId);
        public delegate void DgtSelectPeakInChart(Peak p);
        /// <summary>
        /// isXAxis tells which axis changed; the two strings are the formatted bounds shown in the
        /// text boxes.
        /// </summary>
        public delegate void DgtRefreshAxis(bool isXAxis,string minStr,string maxStr);
        #endregion

        #region <<Enum>>

        /// <summary>
        /// 鼠标右击菜单的操作模式
        /// </summary>
        private enum EmCmsMode
        {
            /// <summary>
            /// None is normal clicking; 添加峰 and 选择峰 make the next left drag add or select peaks;
            /// 已选中峰 is set after a selection is made with the mouse.
            /// </summary>
            None = 0,
            添加峰 = 1,
            选择峰 = 2,
            已选中峰 = 3,
        }
        #endregion
    }
}
