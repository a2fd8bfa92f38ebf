/*
 * Holds one chromatogram sample: lines of time and signal text are parsed into the shared
 * ChartData, smoothed, and scanned for peaks as each point arrives, and the peak list is reworked
 * once reading ends. Data comes in two ways. ReadDataOnceOnly takes it in one batch. The live path
 * is BeginRead, then repeated ReadDataRange calls, then EndRead. Both paths feed ReadData point by
 * point and finish with SetSignalFromZero and ReIdentifyPeaks. During live reading a worker thread
 * runs the EvtReadDataSlowly handler and a timer raises EvtReadDataRunning, so ReadData and
 * EndRead write cData under a lock on it. The later regions merge peaks vertically or by tangent
 * into peak groups and break such groups up again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Timers;

namespace ChromatogramComponent
{
    /// <summary>
    /// Only fields without NonSerialized survive serialization, including the chart data and flags;
    /// threads, filter state, the open peak and save settings come back as default values, and Init
    /// and CreateSubmitPeakList recreate their collections when null.
    /// </summary>
    [Serializable]
    public class Sample
    {
        //--事件定义
        [field: NonSerialized]
        public event DgtReadDataSlowly EvtReadDataSlowly;
        [field: NonSerialized]
        internal event DgtReadDataStart EvtReadDataStart;
        [field: NonSerialized]
        internal event DgtReadDataRunning EvtReadDataRunning;
        [field: NonSerialized]
        internal event DgtReadDataEnd EvtReadDataEnd;
        internal delegate void DgtReadDataStart(Sample sample);
        /// <summary>
        /// The running handler receives the sample as object because it is passed through as the
        /// state argument of a System.Threading.Timer callback.
        /// </summary>
        internal delegate void DgtReadDataRunning(object sampleObj);
        internal delegate void DgtReadDataEnd(Sample sample);
        //--事件定义--

        private string id = "";
        /// <summary>
        /// True whenever no live reading is in progress: BeginRead clears it, EndRead and
        /// ReadDataOnceOnly set it, and ReadDataRange, EndRead and ReloadCData check it.
        /// </summary>
        private bool testOver = true;

        [NonSerialized]
        private string saveFolderName = "";
        [NonSerialized]
        private bool autoSubmitWhenTestOver = false;
        private Dictionary<string, decimal> nameAreaOffsetDic = null;
        /// <summary>
        /// Besides display, this flag gates ReadData: when false, incoming lines are not appended
        /// to OriginalDataList and no peak detection runs.
        /// </summary>
        private bool sampleIdVisible = true;
        /// <summary>
        /// Filled by CreateSubmitPeakList; as a NonSerialized field it is null after
        /// deserialization, which that method handles.
        /// </summary>
        [NonSerialized]
        private List<Peak> submitPeakList = new List<Peak>();

        private bool peakOrderIdentify = false;
        private bool enable = true;
        private EmSampleType sampleType = EmSampleType.TestSample;
        private ChartData cData = null;
        private Color lineColor = Color.Blue;

        [NonSerialized]
        private Thread thrdReadDataSlowly = null;
        [NonSerialized]
        private System.Threading.Timer timerReadDataRunning = null;
        /// <summary>
        /// Peak opened by a rising turn in ReadData and still waiting for its right bottom; null
        /// when none is open.
        /// </summary>
        [NonSerialized]
        private Peak currentPeak = null;
        /// <summary>
        /// Sliding window of the last filterLen raw signals for RunFilter; it keeps its contents
        /// across ReadData calls until Init clears it.
        /// </summary>
        [NonSerialized]
        private Queue<decimal> signalDataQueue = new Queue<decimal>();
        [NonSerialized]
        private int filterLen = 1;
        /// <summary>
        /// Signal of the first accepted point, used as the zero offset either while reading or
        /// afterwards in SetSignalFromZero.
        /// </summary>
        [NonSerialized]
        private decimal firstSingalData = 0;
        [NonSerialized]
        private bool isSignalFromZero = false;
        [NonSerialized]
        private bool isSignalFromZeroWhenTesting = false;
        [NonSerialized]
        private string filePath = null;
        /// <summary>
        /// Differencing distance in points for peak detection; -1 means not yet computed, and
        /// ReadData fixes it once, on the first point past ten.
        /// </summary>
        [NonSerialized]
        private int peakResolution = -1;

        /// <summary>
        /// A new sample counts as finished (testOver true) and starts with empty chart data.
        /// </summary>
        public Sample(string id, EmSampleType sampleType)
        {
            this.id = id;
            this.sampleType = sampleType;
            this.testOver = true;
            this.cData = new ChartData();
        }

        /// <summary>
        /// Same as the constructor above, but the caller chooses the initial testOver value.
        /// </summary>
        public Sample(string id, EmSampleType sampleType, bool testOver)
        {
            this.id = id;
            this.sampleType = sampleType;
            this.testOver = testOver;
            this.cData = new ChartData();
        }

        public string Id
        {
            get { return this.id; }
        }
       
        public bool TestOver
        {
            get { return testOver; }
        }

        public string SaveFolderName
        {
            get { return saveFolderName; }
            set { saveFolderName = value; }
        }

        public bool AutoSubmitWhenTestOver
        {
            get { return autoSubmitWhenTestOver; }
            set { autoSubmitWhenTestOver = value; }
        }

        public Dictionary<string, decimal> NameAreaOffsetDic
        {
            get { return nameAreaOffsetDic; }
            set { nameAreaOffsetDic = value; }
        }

        public bool SampleIdVisible
        {
            get { return sampleIdVisible; }
            set { sampleIdVisible = value; }
        }

        public List<Peak> SubmitPeakList
        {
            get { return submitPeakList; }
        }

        /// <summary>
        /// Refreshes the derived properties of every peak before returning the list itself rather
        /// than a copy, so changes made through it act on cData.
        /// </summary>
        public List<Peak> PeakList
        {
            get 
            {
                this.cData.PeakList.ForEach(p => p.UpdateOtherProperties());
                return this.cData.PeakList;
            }
        }

        public bool PeakOrderIdentify
        {
            get { return peakOrderIdentify; }
            set { peakOrderIdentify = value; }
        }

        internal bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        internal EmSampleType SampleType
        {
            get { return sampleType; }
            set { sampleType = value; }
        }

        internal ChartData CData
        {
            get { return cData; }
        }

        internal Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; }
        }

        internal string FilePath 
        {
            get { return this.filePath; }
            set { this.filePath = value; }
        }
        /// <summary>
        /// Handler type for EvtReadDataSlowly; BeginRead wraps it in a ParameterizedThreadStart, so
        /// its argument is this sample.
        /// </summary>
        public delegate void DgtReadDataSlowly(object sampleObj);
        

        /// <summary>
        /// Processes a complete data set in one pass: settings are copied, the sample is marked
        /// finished, all lines go through ReadData, and the offset and peak rework run before
        /// EvtReadDataEnd. Passing null re-parses cData.OriginalDataList, which is how ReloadCData
        /// uses it.
        /// </summary>
        public void ReadDataOnceOnly(List<string> dataList)
        {
            if (EvtReadDataStart != null)
            {
                EvtReadDataStart(this);
            }
            // Filter length and zero-offset options are copied from GlobalParam at the start of
            // each read, so a later change to them takes effect only on the next read.
            filterLen = GlobalParam.FilterLen;
            isSignalFromZero = GlobalParam.SignalFromZero;
            isSignalFromZeroWhenTesting = GlobalParam.SignalFromZeroWhenTesting;

            this.testOver = true;
            currentPeak = null;
            ReadData(dataList);

            SetSignalFromZero();
            ReIdentifyPeaks();

            if (EvtReadDataEnd != null)
            {
                EvtReadDataEnd(this);
            }
        }

        /// <summary>
        /// Starts live acquisition: testOver is cleared so ReadDataRange accepts data, any previous
        /// thread and timer are stopped, and, when subscribed, the EvtReadDataSlowly handler runs
        /// on a new thread with this sample as argument.
        /// </summary>
        public void BeginRead()
        {
            if (EvtReadDataStart != null)
            {
                EvtReadDataStart(this);
            }
            filterLen = GlobalParam.FilterLen;
            isSignalFromZero = GlobalParam.SignalFromZero;
            isSignalFromZeroWhenTesting = GlobalParam.SignalFromZeroWhenTesting;

            this.testOver = false;
            currentPeak = null;
            InitThread();
            if (EvtReadDataSlowly != null)
            {
                thrdReadDataSlowly = new Thread(new ParameterizedThreadStart(EvtReadDataSlowly));
                thrdReadDataSlowly.Start(this);
            }
            if (EvtReadDataRunning != null)
            {
                // The timer fires at once and then every 300 ms, each tick raising
                // EvtReadDataRunning with this sample, until InitThread stops it.
                timerReadDataRunning = new System.Threading.Timer(SampleReadDataRunning, this, 0, 300);
            }
        }

        /// <summary>
        /// Appends newly arrived lines during live reading; calls are ignored once testOver is set.
        /// </summary>
        public void ReadDataRange(List<string> incDataList, int resetMinute = -1)
        {
            if (!this.testOver)
            {
                // With resetMinute above zero, a batch whose first time is more than resetMinute
                // past the first stored time restarts the sample: stored start 0.5, resetMinute 10
                // and new first time 12 give 11.5 > 10, so Init clears everything before the batch
                // is read. Only the batch's first line is checked, and it must have at least two
                // fields.
                if (resetMinute > 0 && incDataList.Count > 0 && this.cData.TimeData.Count > 0)
                {
                    float time = 0;
                    string[] tmp = incDataList[0].Split(" \t/,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (tmp.Length > 1 && float.TryParse(tmp[0], out time))
                    {
                        if (time - this.cData.TimeData[0] > resetMinute)
                        {
                            this.Init();
                        }
                    }
                }
                ReadData(incDataList);
            }
        }

        /// <summary>
        /// Finishes live acquisition once; a second call does nothing because testOver is already
        /// set. With isUsefulSample false the points stay, but the offset, peak rework and
        /// EvtReadDataEnd are skipped.
        /// </summary>
        public void EndRead(bool isUsefulSample = true)
        {
            if (!this.testOver)
            {
                this.testOver = true;
                if (isUsefulSample)
                {
                    // ReadData writes cData under this same lock, and the worker thread and timer
                    // are only stopped afterwards by InitThread.
                    lock (cData)
                    {
                        SetSignalFromZero();
                        ReIdentifyPeaks();
                    }
                }
                InitThread();
                if (isUsefulSample && EvtReadDataEnd != null)
                {
                    EvtReadDataEnd(this);
                }
            }
        }

        private void SampleReadDataRunning(object o)
        {
            if (EvtReadDataRunning != null)
            {
                EvtReadDataRunning(o);
            }
        }

        /// <summary>
        /// Resets the filter window, chart data, open peak and peak resolution so the sample can be
        /// read again; the queue is recreated when null, the state a deserialized sample has for
        /// this NonSerialized field.
        /// </summary>
        public void Init()
        {
            if (signalDataQueue == null)
            {
                signalDataQueue = new Queue<decimal>();
            }
            else
            {
                signalDataQueue.Clear();
            }
            cData.Init();
            currentPeak = null;
            peakResolution = -1;
        }

        /// <summary>
        /// Re-parses the stored data of a finished sample so that the current GlobalParam settings
        /// are applied to it; the call is refused while reading is in progress.
        /// </summary>
        public void ReloadCData()
        {
            if (!this.testOver)
            {
                return;
            }

            // When no raw lines are kept but points exist, lines of the form "time signal" are
            // rebuilt from the stored, already filtered values, space-separated so ReadData's
            // parser splits them back.
            if ((this.cData.OriginalDataList == null || this.cData.OriginalDataList.Count == 0) && this.cData.Idx.Count > 0)
            {
                this.cData.OriginalDataList = new List<String>();
                for (int i = 0; i < this.cData.Idx.Count; i ++)
                {
                    this.cData.OriginalDataList.Add(this.cData.TimeData[i].ToString() + " " + this.cData.SignalData[i].ToString());
                }
            }
            this.Init();
            this.ReadDataOnceOnly(null);
        }

        /// <summary>
        /// Stops the acquisition timer and worker thread if either exists: the timer is disabled
        /// with Change(Infinite, Infinite) and released, and any exception from aborting the thread
        /// is ignored.
        /// </summary>
        private void InitThread()
        {
            if (thrdReadDataSlowly != null || timerReadDataRunning != null) //暂停采样线程
            {
                if (timerReadDataRunning != null)
                {
                    timerReadDataRunning.Change(Timeout.Infinite, Timeout.Infinite);
                    timerReadDataRunning = null;
                }
                if (thrdReadDataSlowly != null)
                {
                    try
                    {
                        thrdReadDataSlowly.Abort(); //尝试强制停止线程
                    }
                    catch { }
                    thrdReadDataSlowly = null;
                }
                // This pause, equal to the timer period, runs only when something was stopped.
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Trimmed-mean smoothing over the last filterLen raw values. The newest value is queued
        /// and the oldest is dropped past filterLen. Once more than two values are held, the result
        /// is the sum minus one maximum and one minimum, divided by the count less two: window 1,
        /// 2, 3, 10, 4 gives (20 - 10 - 1) / 3 = 3. With filterLen 1 or less, or only one or two
        /// values queued, the signal passes unchanged.
        /// </summary>
        private void RunFilter(ref decimal signalData)
        {
            if (filterLen > 1)
            {
                signalDataQueue.Enqueue(signalData);
                if (signalDataQueue.Count > filterLen)
                {
                    signalDataQueue.Dequeue();
                }
                if (signalDataQueue.Count > 2)
                {
                    signalData = (signalDataQueue.Sum() - signalDataQueue.Max() - signalDataQueue.Min()) / (signalDataQueue.Count - 2);
                }
            }
        }

        /// <summary>
        /// Parses lines and appends points to cData, running incremental peak detection on each
        /// one. A line needs a float time and a decimal signal as its first two fields, separated
        /// by spaces, tabs, slashes or commas; lines that fail to parse are skipped.
        /// </summary>
        private void ReadData(List<string> incDataListParam)
        {
            int lastIdx = cData.Idx.Count - 1; //开始出峰的总点位
            float time = 0f;
            decimal signalData = 0;
            // Null input means re-reading the lines already stored in OriginalDataList, which are
            // then not appended to themselves.
            List<string> tmpIncDataList = this.cData.OriginalDataList;
            if (incDataListParam != null)
            {
                tmpIncDataList = incDataListParam;
                if (sampleIdVisible)
                {
                    this.cData.OriginalDataList.AddRange(incDataListParam);
                }
            }
            for (int i = 0; i < tmpIncDataList.Count; i ++)
            {
                string[] tmp = tmpIncDataList[i].Split(" \t/,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (tmp.Length > 1 && float.TryParse(tmp[0], out time) && decimal.TryParse(tmp[1], out signalData))
                {
                    // Points whose time is not later than the last stored time are dropped, so
                    // overlapping or repeated batches add nothing twice.
                    if (cData.TimeData.Count > 0 && time <= cData.TimeData[cData.TimeData.Count - 1])
                    {
                        continue;
                    }
                    // The first accepted point fixes the zero offset, taken before filtering.
                    if (cData.SignalData.Count <= 0)
                    {
                        firstSingalData = signalData;
                    }
                    // The offset is subtracted here only when the zero option applies during
                    // reading; otherwise SetSignalFromZero applies it after reading, and never
                    // both.
                    if (isSignalFromZero && isSignalFromZeroWhenTesting)
                    {
                        signalData -= firstSingalData;
                    }
                    RunFilter(ref signalData);

                    lastIdx++;
                    lock (cData)
                    {
                        cData.Idx.Add(lastIdx);
                        cData.TimeData.Add(time); //*新增时间轴数据
                        cData.SignalData.Add(signalData); //*新增信号数据
                        // SignalData2 holds the difference signal; each point starts at 0 and is
                        // set below once enough points exist.
                        cData.SignalData2.Add(0);
                        if (sampleIdVisible)
                        {
                            int dataCount = cData.Idx.Count;
                            if (dataCount > 10) //10个样本点后判断出峰
                            {
                                //识别峰宽判断
                                if (peakResolution <= 0)
                                {
                                    // The estimate is the number of points spanning
                                    // PeakIdentifyWidth in time, from the points so far: width 6
                                    // with 11 points reaching time 5.5 gives floor(6 * 11 / 5.5) =
                                    // 12. A last time of zero or less leaves -1, which the clamp
                                    // below turns into 5.
                                    float tmpTime = cData.TimeData[dataCount - 1];
                                    if (tmpTime > 0)
                                    {//11S和12S用3采样率或6S采样时，需保证识别峰宽至少一个点长度，不然会漏峰
                                        peakResolution = (int)Math.Floor((float)GlobalParam.PeakIdentifyWidth * dataCount / tmpTime);
                                    }
                                    if (peakResolution < 5)
                                    {//这么设计的目的是有时候出现无峰样品（可能有干扰波动），导致判断出峰分辨率4甚至更低，导致出峰门限降低，实际出峰判断则正常
                                        peakResolution = 5;
                                    }
                                }
                                if (lastIdx - peakResolution >= 0)
                                {
                                    // Difference over peakResolution points: positive while the
                                    // signal rises, negative while it falls; points closer to the
                                    // start than that distance keep 0.
                                    cData.SignalData2[lastIdx] = cData.SignalData[lastIdx] - cData.SignalData[lastIdx - peakResolution];
                                }
                                if (cData.SignalData2[lastIdx] != 0 && cData.SignalData2[lastIdx] * cData.SignalData2[lastIdx - 1] <= 0) //!变化过0点--包括后一点为0的情况
                                {
                                    //寻找0点起始点索引
                                    int j = 1;
                                    // Walks back over the run of zero differences before the
                                    // current point to the last nonzero one.
                                    while (lastIdx - j >= 0 && cData.SignalData2[lastIdx - j] == 0)
                                    {
                                        j++;
                                    }

                                    // It counts as a real turn only if no nonzero difference
                                    // exists before, or that one has the opposite sign; the
                                    // sequence +, 0, 0, + is a plateau and is skipped.
                                    if (lastIdx - j < 0 || (lastIdx - j >= 0 && !(cData.SignalData2[lastIdx] * cData.SignalData2[lastIdx - j] >= 0)))
                                    {
                                        // Both indices move back by half the difference window to
                                        // sit near the turning point. idTmp belongs to the current
                                        // sample and idTmpZero to where the zero run began.
                                        // Example: lastIdx 40, peakResolution 12 and a zero run of
                                        // two (j = 3) give idTmp 34 and idTmpZero 31.
                                        int idTmp = lastIdx - peakResolution / 2;
                                        int idTmpZero = lastIdx - j - peakResolution / 2;
                                        if(idTmpZero < 0)
                                        {
                                            idTmpZero = idTmp;
                                        }
                                        // Turns that map to index 0 or earlier are ignored.
                                        if (idTmp >= 1 && idTmpZero >= 1)
                                        {
                                            // A rising turn is a valley: it opens a new peak
                                            // there, first closing any open peak with its right
                                            // bottom at the start of the zero run.
                                            if (cData.SignalData2[lastIdx] > 0) //!信号开始上升
                                            {
                                                if(currentPeak == null)
                                                {
                                                    currentPeak = new Peak(this);
                                                    PeakPoint lp = new PeakPoint(EmPeakPoint.Bottom, idTmp);
                                                    currentPeak.LeftBottom = lp;
                                                }
                                                else
                                                {
                                                    ResetPeakTopBottomAndValidate(idTmpZero);
                                                    if (idTmp > 0)
                                                    {
                                                        this.currentPeak = new Peak(this);
                                                        currentPeak.LeftBottom = new PeakPoint(EmPeakPoint.Bottom, idTmp);                                                  
                                                    }
                                                }
                                            }
                                            else //!信号开始下降
                                            {
                                                //取零点区间的中点
                                                if (idTmp - idTmpZero > 1)
                                                {
                                                    // For a falling turn the zero run is a flat top and
                                                    // both ends move toward its middle: idTmpZero 31 and
                                                    // idTmp 34 give dTmp 1, so 32 and 33.
                                                    int dTmp = (int)Math.Floor((decimal)(idTmp - idTmpZero) / 2);
                                                    idTmpZero = idTmpZero + dTmp;
                                                    idTmp = idTmp - dTmp;
                                                }
                                                //!共线面积计算正常，单重面积不准确
                                                if (currentPeak != null)
                                                {
                                                    int id;
                                                    // The top is whichever candidate has the higher
                                                    // signal. The right bottom is parked on the same
                                                    // point until the next rising turn closes the peak,
                                                    // so the peak enters PeakList before it is complete.
                                                    id = (cData.SignalData[idTmpZero] > cData.SignalData[idTmp]) ? idTmpZero : idTmp;
                                                    currentPeak.Top = new PeakPoint(EmPeakPoint.Top, id);
                                                    currentPeak.RightBottom = new PeakPoint(EmPeakPoint.Bottom, id);
                                                    cData.PeakList.Add(currentPeak);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }

                    //记录信号最大值和最小值
                    if (signalData > cData.SignalMax)
                    {
                        // Running max and min cover every accepted point, whether or not peak
                        // detection ran on it.
                        cData.SignalMax = signalData;
                    }
                    if (signalData < cData.SignalMin)
                    {
                        cData.SignalMin = signalData;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the zero offset after reading when that option is set for after-reading only. It
        /// subtracts firstSingalData from every point and recomputes max and min from scratch,
        /// hence the reset to the extreme decimal values first. Peak indices stay valid since only
        /// values shift.
        /// </summary>
        private void SetSignalFromZero()
        {
            if (isSignalFromZero && !isSignalFromZeroWhenTesting)
            {
                cData.SignalMax = decimal.MinValue;
                cData.SignalMin = decimal.MaxValue;

                decimal signalData = 0;
                for (int i = 0; i < cData.SignalData.Count; i++)
                {
                    cData.SignalData[i] = cData.SignalData[i] - firstSingalData;
                    signalData = cData.SignalData[i];

                    if (signalData > cData.SignalMax)
                    {
                        cData.SignalMax = signalData;
                    }
                    if (signalData < cData.SignalMin)
                    {
                        cData.SignalMin = signalData;
                    }
                }
            }
        }

        /// <summary>
        /// Closes currentPeak at idLeft. It is kept only if Validate passes and, after the top and
        /// bottoms are recalculated, ValidateProperties passes too. A rejected peak is removed as
        /// the last entry of PeakList, where ReadData added it. A kept one gets the ID sampleId_pN,
        /// N being the list count. currentPeak is cleared either way.
        /// </summary>
        private void ResetPeakTopBottomAndValidate(int idLeft)
        {
            currentPeak.RightBottom = new PeakPoint(EmPeakPoint.Bottom, idLeft);
            bool isSuccess = false;
            if (currentPeak.Validate())
            {
                currentPeak.AutoRecalcTopBottomPosition(true);
                isSuccess = currentPeak.ValidateProperties();
            }
            if (!isSuccess)
            {
                cData.PeakList.RemoveAt(cData.PeakList.Count - 1);
            }
            else
            {
                currentPeak.ID = id + "_p" + cData.PeakList.Count.ToString();
            }
            currentPeak = null;
        }

        /// <summary>
        /// Final rework of the peak list after reading, in this order: close a peak still open at
        /// the last point, free list memory, merge peaks inside configured time windows, merge
        /// neighbours that calibration names alike, optionally merge vertically, then renumber and
        /// name every peak.
        /// </summary>
        private void ReIdentifyPeaks()
        {
            if (cData.Idx.Count <= 0)
            {
                return;
            }

            // A peak that has a top but no valley after it yet is closed at the last point.
            if(currentPeak != null && currentPeak.LeftBottom != null && currentPeak.Top != null)
            {
                ResetPeakTopBottomAndValidate(cData.Idx[cData.Idx.Count - 1]);
            }

            cData.ReleaseListMemory();

            //!根据出峰终止时间识别出峰
            List<decimal> peakBottomPositionList = GlobalParam.PeakBottomPositionList;
            if (peakBottomPositionList != null && peakBottomPositionList.Count > 0)
            {
                // The list holds (left, right) time pairs: 1.0, 2.5, 4.0, 5.0 gives two windows,
                // and an odd last value is ignored. All peaks whose top lies inside a window
                // become one peak spanning it: the first keeps its place with its bottoms set to
                // the window, the rest are removed.
                for (int i = 0; i + 1 < peakBottomPositionList.Count; i += 2)
                {
                    int leftId = cData.FindNearestIdxByTime((float)peakBottomPositionList[i]);
                    int rightId = cData.FindNearestIdxByTime((float)peakBottomPositionList[i + 1]);
                    List<Peak> pkTmp = cData.PeakList.FindAll(p => p.Top.Id >= leftId && p.Top.Id <= rightId);
                    if(pkTmp !=  null && pkTmp.Count > 0)
                    {
                        for(int j = 1; j < pkTmp.Count; j ++)
                        {
                            cData.PeakList.Remove(pkTmp[j]);
                        }
                        Peak p = pkTmp[0];
                        p.LeftBottom.Id = leftId;
                        p.RightBottom.Id = rightId;
                        p.AutoRecalcTopBottomPosition(false);
                        p.UpdateMainProperties();
                    }
                }
            }
            Common.CalibrationMngr.CalcIdentifyRange();
            if (GlobalParam.IdentifyPeakByCalibration)
            {
                List<Peak> delPeakTmpList = new List<Peak>();
                List<Peak> tmpChildPeakList = new List<Peak>();
                // Runs of consecutive peaks given the same non-empty name are merged into the
                // first of the run, which takes the right bottom of the last. Names A, A, B: A0
                // and A1 are collected, B ends the run, so A1 is folded into A0 and queued for
                // removal. Removal waits until after the loop so indices stay valid; a peak with
                // an empty name ends a run and starts none.
                for (int i = 0; i < cData.PeakList.Count; i++)
                {
                    Peak pk = cData.PeakList[i];
                    Common.CalibrationMngr.IdentifyElement(pk, false);
                    if (tmpChildPeakList.Count > 0 && (pk.Name != tmpChildPeakList[0].Name || i == cData.PeakList.Count - 1))
                    {
                        // At the last peak a run still going would otherwise never be flushed, so
                        // that peak joins it first.
                        if (i == cData.PeakList.Count - 1 && pk.Name == tmpChildPeakList[0].Name)
                        {
                            tmpChildPeakList.Add(pk);
                        }

                        if (tmpChildPeakList.Count > 1)
                        {
                            tmpChildPeakList.ForEach(p => p.SetPeakBottomToAutoId(false));
                            Peak pTmp = tmpChildPeakList[0];
                            pTmp.RightBottom.Id = tmpChildPeakList[tmpChildPeakList.Count - 1].RightBottom.Id;
                            pTmp.AutoRecalcTopBottomPosition(true);
                            pTmp.UpdateMainProperties();
                            for (int j = 1; j < tmpChildPeakList.Count; j++)
                            {
                                delPeakTmpList.Add(tmpChildPeakList[j]);
                            }
                        }
                        tmpChildPeakList.Clear();
                    }

                    if (pk.Name != "")
                    {
                        tmpChildPeakList.Add(pk);
                    }
                }
                delPeakTmpList.ForEach(p => cData.PeakList.Remove(p));
            }
            if (GlobalParam.PeakVerticalMerge)
            {
                AutoVerticalMergePeakList();
            }

            for(int i = 0; i < cData.PeakList.Count; i ++)
            {//重新写入峰命名--会影响用户通过面板修改的峰名称！！
                Peak pk = cData.PeakList[i];
                pk.UpdateNameProperty((i + 1).ToString());
                Common.CalibrationMngr.IdentifyElement(pk, true);
            }
        }

        /// <summary>
        /// Sets up a peak added by hand: its name is "add_" plus its top time text, its ID is
        /// sampleId_name, and its bottoms, properties and element identification are then
        /// recalculated.
        /// </summary>
        internal void UpdatePeakPropertiesWhenAdd(Peak p)
        {
            p.Name = "add_" + p.TopTimeStr;
            p.ID = this.id + "_" + p.Name;
            p.AutoRecalcTopBottomPosition(true);
            p.UpdateProperties();

            //打开样品后计算
            Common.CalibrationMngr.CalcIdentifyRange();
            Common.CalibrationMngr.IdentifyElement(p, true);
        }

        /// <summary>
        /// Builds the list of peaks to report. For a test sample each calibrated element
        /// contributes the first peak with that trimmed name, a positive concentration and a
        /// calibration formula. Failing that, the element gets an empty Peak if it has calibration
        /// peaks, and nothing otherwise. Other sample types report every peak with a non-blank name
        /// and positive concentration, in peak list order.
        /// </summary>
        internal void CreateSubmitPeakList()
        {
            if (this.submitPeakList == null)
            {
                this.submitPeakList = new List<Peak>();
            }
            else
            {
                this.submitPeakList.Clear();
            }
            List<Peak> tmpPeakList = this.cData.PeakList;
            if (this.sampleType == EmSampleType.TestSample)
            {
                if(Common.CalibrationMngr.CalElementDic.Count > 0)
                {
                    Common.CalibrationMngr.CalElementDic.Values.ToList().ForEach(ce =>
                        {
                            Peak p = tmpPeakList.Find(peak =>
                                {
                                    return 
                                    (peak.Name.Trim() == ce.ElementName)
                                    && (peak.Concentration > 0)
                                    && (!String.IsNullOrEmpty(peak.CalibrationFormula));
                                });
                            if (p == null)
                            {
                                List<Peak> peakList = ce.AllPeakDic.Values.ToList();
                                if (peakList.Count > 0)
                                {
                                    Peak pTmp = new Peak(this.id, ce.ElementName);
                                    this.submitPeakList.Add(pTmp);
                                }
                            }
                            else
                            {
                                p.UpdateOtherProperties();
                                this.submitPeakList.Add(p);
                            }
                        });
                }
            }
            else
            {
                tmpPeakList.ForEach(p => 
                    {
                        if (!String.IsNullOrEmpty(p.Name.Trim()) && p.Concentration > 0)
                        {
                            p.UpdateOtherProperties();
                            this.submitPeakList.Add(p);
                        }
                    });
            }
        }

        /// <summary>
        /// Returns the position of the first peak with the same ID; a result equal to
        /// PeakList.Count means no peak matched.
        /// </summary>
        internal int GetIdxInPeakList(Peak p)
        {
            int i = 0;
            for (i = 0; i < this.cData.PeakList.Count; i++)
            {
                if (this.cData.PeakList[i].ID == p.ID)
                {
                    break;
                }
            }
            return i;
        }
        /// <summary>
        /// Within this class a peak gets an ID when it passes ResetPeakTopBottomAndValidate or is
        /// added by hand, so an empty ID on the first peak counts as no valid peak.
        /// </summary>
        internal bool HasValidPeak()
        {
            return this.cData.PeakList.Count > 0 && !String.IsNullOrEmpty(this.cData.PeakList[0].ID);
        }

        #region 自动垂直合并峰组
        /// <summary>
        /// Greedy grouping: from peak i it keeps adding the following peaks and remembers the
        /// longest run that passes IsValidVerticalMerge, stopping early when a gap rules out any
        /// longer run. That run is merged and the scan resumes after its last peak. Bottoms first
        /// switch to their auto positions, and peaks left in no group get their own bottoms back at
        /// the end.
        /// </summary>
        private void AutoVerticalMergePeakList()
        {
            this.cData.PeakList.ForEach(p => p.SetPeakBottomToAutoId(false));

            List<Peak> validPeak = new List<Peak>();
            List<Peak> peakList = new List<Peak>();
            for (int i = 0; i < this.cData.PeakList.Count; i ++ )
            {
                validPeak.Clear();
                peakList.Clear();
                Peak p1 = this.cData.PeakList[i];
                peakList.Add(p1);
                for (int j = i + 1; j < this.cData.PeakList.Count; j++)
                {
                    peakList.Add(this.cData.PeakList[j]);
                    bool isAbsoltelyInvalid = false;
                    if (IsValidVerticalMerge(peakList, out isAbsoltelyInvalid))
                    {
                        validPeak.Clear();
                        validPeak.AddRange(peakList);
                        // Setting i to j makes the outer loop continue after the accepted run,
                        // while the inner loop still tries longer runs from the same start.
                        i = j;
                    }
                    if (isAbsoltelyInvalid)
                    {
                        break;
                    }
                }
                if (validPeak.Count > 1)
                {
                    VerticalMergeToPeakGroupProc(validPeak);
                }
            }
            this.cData.PeakList.ForEach(p =>
                {
                    if (p.PeakGroupMngr.GroupList.Count <= 0)
                    {
                        p.ReturnPeakBottomToCurrentId();
                    }
                });
        }

        /// <summary>
        /// A run may merge when each neighbouring pair is close enough and the signal between their
        /// tops never dips below the straight baseline from the first peak's left bottom to the
        /// last peak's right bottom. absoltelyInvalid reports a gap failure, which every longer run
        /// from the same start would also contain.
        /// </summary>
        private bool IsValidVerticalMerge(List<Peak> pList, out bool absoltelyInvalid)
        {
            absoltelyInvalid = false;
            if (pList == null || pList.Count <= 1) return false;
            Peak pFirst = pList[0];
            Peak pLast = pList[pList.Count - 1];

            int leftId = pFirst.LeftBottom.Id;
            decimal leftSignal = pFirst.LeftSignal;
            int rightId = pLast.RightBottom.Id;
            decimal rightSignal = pLast.RightSignal;

            // Baseline as signal = k * index + b: left (10, 2) and right (50, 6) give k = 0.1 and
            // b = 1, so the baseline at index 30 is 4.
            decimal k = (rightSignal - leftSignal) / (rightId - leftId);
            decimal b = rightSignal - k * rightId;
            for (int i = 0; i < pList.Count - 1; i++)
            {
                Peak pCur = pList[i];
                Peak pNext = pList[i + 1];

                // Gap check: the time from one peak's right to the next one's left, times 60, must
                // not exceed the current peak's half width.
                if (pCur.HalfWidth < (decimal)(pNext.LeftTime - pCur.RightTime) * 60)
                {
                    absoltelyInvalid = true;
                    return false;
                }

                // A dip below the baseline fails only this run; a longer run has another baseline
                // and may still pass.
                for (int j = pCur.Top.Id; j <= pNext.Top.Id; j ++)
                {
                    decimal signal = k * j + b;
                    if (this.cData.SignalData[j] < signal)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Joins the peaks into one VerticalPeakGroup. Each shared boundary moves to the lowest
        /// signal between two neighbouring tops, the first such point on a tie. The outer bottoms
        /// are refitted to the baseline and all peak properties are refreshed.
        /// </summary>
        private void VerticalMergeToPeakGroupProc(List<Peak> pList)
        {
            VerticalPeakGroup pg = new VerticalPeakGroup(pList);
            pList.ForEach(p => p.PeakGroupMngr.AddGroup(pg));
            for (int i = 0; i < pList.Count - 1; i++)
            {
                Peak pCur = pList[i];
                Peak pNext = pList[i + 1];

                decimal leftSignal = decimal.MaxValue;
                int minId = 0;
                for (int j = pCur.Top.Id; j <= pNext.Top.Id; j++ )
                {
                    decimal signal = this.cData.SignalData[j];
                    if (leftSignal > signal)
                    {
                        leftSignal = signal;
                        minId = j;
                    }
                }
                pCur.ChangeBottomPosition(EmPeakBottom.Right, minId);
                pNext.ChangeBottomPosition(EmPeakBottom.Left, minId);
            }

            Peak p1 = pList[0];
            p1.UpdateLeftBottomIdByBaseline();
            p1.ChangeBottomPosition(EmPeakBottom.Left, p1.LeftBottom.Id);

            Peak p2 = pList[pList.Count - 1];
            p2.UpdateRightBottomIdByBaseline();
            p2.ChangeBottomPosition(EmPeakBottom.Right, p2.RightBottom.Id);
         
            pList.ForEach(p => p.UpdateProperties());
        }
        /// <summary>
        /// Manual vertical merge: nothing happens unless the run passes IsValidVerticalMerge, and
        /// the peaks' existing groups are broken up before the new group is built.
        /// </summary>
        internal void VerticalMergeToPeakGroup(List<Peak> pList)
        {
            bool isAbsoltelyInvalid = false;
            if (!IsValidVerticalMerge(pList, out isAbsoltelyInvalid)) return;
            BreakUpPeakGroup(pList, false);
            VerticalMergeToPeakGroupProc(pList);
        }
        #endregion
        #region 自动切线合并-已经迁移到sample内
        /// <summary>
        /// Manual tangent merge: between each peak's right bottom and the next one's left bottom
        /// the signal must stay on or above the baseline through the outer bottoms, or nothing
        /// changes. The peak with the highest top, the first on a tie, becomes the parent. Only the
        /// parent receives the TangentPeakGroup, and its bottoms widen to the whole run's outer
        /// bottoms.
        /// </summary>
        internal void TangentMergeToPeakGroup(List<Peak> pList)
        {
            if (pList == null || pList.Count <= 1) return;
            Peak pFirst = pList[0];
            Peak pLast = pList[pList.Count - 1];

            int leftId = pFirst.LeftBottom.Id;
            decimal leftSignal = pFirst.LeftSignal;
            int rightId = pLast.RightBottom.Id;
            decimal rightSignal = pLast.RightSignal;

            // Same baseline form as in IsValidVerticalMerge.
            decimal k = (rightSignal - leftSignal) / (rightId - leftId);
            decimal b = rightSignal - k * rightId;

            for (int i = 0; i < pList.Count - 1; i++)
            {
                Peak pCur = pList[i];
                Peak pNext = pList[i + 1];

                for (int j = pCur.RightBottom.Id; j <= pNext.LeftBottom.Id; j++)
                {
                    decimal signal = k * j + b;
                    if (this.cData.SignalData[j] < signal)
                    {
                        return;
                    }
                }
            }
            BreakUpPeakGroup(pList, false);

            decimal topSignal = decimal.MinValue;
            int parentIdx = 0;
            for (int i = 0; i < pList.Count; i++)
            {
                decimal signal = pList[i].TopSignal;
                if (signal > topSignal)
                {
                    topSignal = signal;
                    parentIdx = i;
                }
            }

            Peak pParent = pList[parentIdx];
            TangentPeakGroup pg = new TangentPeakGroup(pParent);
            pParent.PeakGroupMngr.AddGroup(pg);
            pParent.ChangeBottomPosition(EmPeakBottom.Left, pList[0].LeftBottom.Id);
            pParent.ChangeBottomPosition(EmPeakBottom.Right, pList[pList.Count - 1].RightBottom.Id);
            pParent.UpdateProperties();
        }

        #endregion

        #region 拆分
        /// <summary>
        /// Adds the peak unless one with the same ID is already in the list.
        /// </summary>
        private void DistinctAddToPeakList(List<Peak> pList, Peak addP)
        {
            if (!pList.Exists(p => p.ID == addP.ID))
            {
                pList.Add(addP);
            }
        }
        /// <summary>
        /// Undoes the latest grouping of the selected peaks. Gathered for popping are every member
        /// of a vertical group and a tangent parent, the latter always under breakAbsolutely and
        /// otherwise only if another selected peak is its child. A single peak's direct parent is
        /// gathered when the selection reaches outside it. Each gathered peak drops its last group;
        /// a tangent parent also gets back the bottoms saved in its group.
        /// </summary>
        internal void BreakUpPeakGroup(List<Peak> pList, bool breakAbsolutely)
        {
            List<Peak> breakList = new List<Peak>();
            pList.ForEach(p =>
                {
                    if (p.isVerticalMergedPeak)
                    {
                        ((VerticalPeakGroup)p.PeakGroupMngr.LastGroup).PeakList.ForEach(pp => DistinctAddToPeakList(breakList, pp));
                    }
                    else if (p.isTangetMergedPeak)
                    {
                        TangentPeakGroup pg = p.PeakGroupMngr.LastGroup as TangentPeakGroup;
                        if (breakAbsolutely)
                        {
                            DistinctAddToPeakList(breakList, pg.ParentPeak);
                        }
                        else
                        {
                            foreach (Peak ptmp in pList)
                            {
                                if (ptmp.ID == p.ID) continue;
                                if (pg.isChildOfGroup(ptmp))
                                {
                                    DistinctAddToPeakList(breakList, pg.ParentPeak);
                                    break;
                                }
                            }
                        }
                    }
                    else if (p.isSinglePeak)
                    {
                        Peak parentPeak = p.GetDirectParentPeak();
                        if (parentPeak != null)
                        {
                            // True as soon as any selected peak has no direct parent or a
                            // different one, meaning the selection does not lie wholly under this
                            // parent.
                            bool isFind = pList.Exists(ptmp =>
                                {
                                    Peak parTmp = ptmp.GetDirectParentPeak();
                                    if (parTmp != null && parentPeak.ID == parTmp.ID)
                                    {
                                        return false;
                                    }
                                    return true;
                                });
                            if (isFind)
                            {
                                DistinctAddToPeakList(breakList, parentPeak);
                            }
                        }
                    }
                });
            if (breakList.Count > 0)
            {
                for (int i = 0; i < breakList.Count; i++)
                {
                    Peak p = breakList[i];
                    if (p.isTangetMergedPeak)
                    {
                        // The group is read before PopupGroup removes it, since its saved bottoms
                        // are needed afterwards.
                        TangentPeakGroup pg = p.PeakGroupMngr.LastGroup as TangentPeakGroup;
                        p.PeakGroupMngr.PopupGroup();
                        p.ChangeBottomPosition(EmPeakBottom.Left, pg.ParentLeftIdxBk);
                        p.ChangeBottomPosition(EmPeakBottom.Right, pg.ParentRightIdxBk);
                    }
                    else
                    {
                        p.PeakGroupMngr.PopupGroup();
                    }
                    p.UpdateProperties();
                }
            }
        }
        #endregion
    }
}
