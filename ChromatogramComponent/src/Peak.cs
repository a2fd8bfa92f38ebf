/*
 * Models one chromatographic peak laid over a sample's ChartData. Three PeakPoints (left bottom,
 * top, right bottom) hold indexes into cd.TimeData and cd.SignalData, and the properties read
 * times and signals through them. The update methods derive height, half width, tangent width and
 * area from a straight baseline. That baseline runs between the bottoms, or between the ends of
 * the last vertical merge group. GetBackSignal replaces the raw signal inside nested child peaks
 * with their baseline, so child areas are left out. Only the Peak(Sample) constructor sets cd and
 * the group manager. AutoRecalcTopBottomPosition and UpdateMainProperties must run before
 * UpdateOtherProperties, which reads HalfWidth and Width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using ICSharpCode.SharpZipLib.GZip;

namespace ChromatogramComponent
{
    /// <summary>
    /// Serializable peak record; the PeakPoint setters link each point back to this peak so the
    /// point can reach the peak's index range checks.
    /// </summary>
    [Serializable]
    public class Peak
    {
        /// <summary>峰名称（组分名）</summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>峰浓度</summary>
        public decimal Concentration
        {
            get;
            set;
        }
        /// <summary>峰面积</summary>
        public decimal Area
        {
            get;
            set;
        }
        /// <summary>峰面积偏移值，用于计算本底项峰面积</summary>
        internal decimal AreaOffset
        {
            get { return areaOffset; }
            set { areaOffset = value; }
        }
        /// <summary>峰净面积（峰面积减去偏移值，不小于0）</summary>
        public decimal AreaNet
        {
            get
            {
                // Net area is clamped at zero, e.g. Area 3 with offset 5 gives 0, not -2.
                decimal result = Area - areaOffset;
                if (result < 0)
                {
                    result = 0;
                }
                return result;
            }
        }
        
        /// <summary>峰底宽度</summary>
        public decimal Width
        {
            get;
            set;
        }
        /// <summary>峰半高，半宽</summary>
        public decimal HalfWidth
        {
            get;
            set;
        }
        /// <summary>峰高</summary>
        public decimal Height
        {
            get;
            set;
        }
        /// <summary>理论塔板数</summary>
        public decimal PlateNum
        {
            get;
            set;
        }
        /// <summary>分离度</summary>
        public decimal Resolution
        {
            get;
            set;
        }
        /// <summary>拖尾因子</summary>
        public decimal TailingFactor
        {
            get;
            set;
        }
        /// <summary>不对称因子</summary>
        public decimal Asymmetry
        {
            get;
            set;
        }
        /// <summary>标定时浓度计算公式</summary>
        public string CalibrationFormula
        {
            get { return calibrationFormula; }
            set { calibrationFormula = value; }
        }

        /// <summary>峰顶时间</summary>
        internal string TopTimeStr
        {
            get
            {
                // Three-decimal text of the top time, used in the point labels built by
                // UpdateNameProperty.
                return TopTime.ToString("0.000");
            }
        }
        /// <summary>峰顶时间</summary>
        public float TopTime
        {
            get
            {
                // When attached to chart data the time is read fresh from TimeData and cached in
                // topTime; detached copies return the cached or constructor-set value.
                if (cd != null)
                {
                    topTime = cd.TimeData[top.Id];
                    return topTime;
                }
                else
                {
                    return topTime;
                }
            }
        }
       


        /// <summary>峰标记，用于如果进行了变换，峰集合排序，根据峰标记确定峰的位置，确保峰边界值准确</summary>
        public string ID
        {
            // Compared against other peaks' ID to find this peak in cd.PeakList, to skip itself in
            // GetAllChildPeak and to decide its side in a vertical group.
            get { return id; }
            internal set { id = value; }
        }
        /// <summary>高度定量轴线</summary>
        internal decimal[,] HeightAxis
        {
            // Two rows of (index, signal): the baseline point under the top, then the top itself.
            get;
            set;
        }
        /// <summary>半宽定量轴线</summary>
        internal decimal[,] HalfWidthAxis
        {
            // Two rows of (index, raw signal) at the left and right half-height crossings.
            get;
            set;
        }
        /// <summary>样品ID</summary>
        internal string SampleId
        {
            get
            {
                // An empty own id falls back to the parent sample's id.
                if (String.IsNullOrEmpty(sampleId) && Parent != null)
                {
                    return Parent.Id;
                }
                else
                {
                    return sampleId;
                }
            }
            set { sampleId = value; }
        }
            
        /// <summary>属性数据对象</summary>
        internal Sample Parent
        {
            get;
            set;
        }
        /// <summary>峰起点坐标</summary>
        internal PeakPoint LeftBottom
        {
            get { return leftBottom; }
            set
            {
                // The setter also sets the point's Parent, which PeakPoint.IdChgValid relies on; a
                // null value fails at that assignment.
                leftBottom = value;
                value.Parent = this;
            }
        }
        /// <summary>峰终点坐标</summary>
        internal PeakPoint RightBottom
        {
            get { return rightBottom; }
            set
            {
                rightBottom = value;
                value.Parent = this;
            }
        }
        /// <summary>峰顶点坐标</summary>
        internal PeakPoint Top
        {
            get { return top; }
            set
            {
                top = value;
                value.Parent = this;
            }
        }

        /// <summary>峰底开始时间</summary>
        internal float LeftTime
        {
            get
            {
                if (cd != null)
                {
                    leftTime = cd.TimeData[leftBottom.Id];
                    return leftTime;
                }
                else
                {
                    return leftTime;
                }
            }
        }

        /// <summary>峰底终止时间</summary>
        internal float RightTime
        {
            get
            {
                if (cd != null)
                {
                    rightTime = cd.TimeData[rightBottom.Id];
                    return rightTime;
                }
                else
                {
                    return rightTime;
                }
            }
        }
        /// <summary>峰顶信号值</summary>
        internal decimal TopSignal
        {
            get
            {
                // Needs cd, so it works only on peaks built with Peak(Sample).
                return cd.SignalData[top.Id];
            }
        }
        /// <summary>峰起点信号值</summary>
        internal decimal LeftSignal
        {
            get
            {
                return cd.SignalData[leftBottom.Id];
            }
        }
        /// <summary>峰终点信号值</summary>
        internal decimal RightSignal
        {
            get
            {
                return cd.SignalData[rightBottom.Id];
            }
        }
        /// <summary>峰起点改变区间是否有效</summary>
        internal bool LeftIdChgValid 
        { 
            get
            {
                // Valid means 0 <= IdChg < cd.IdxChgShowCnt, checked by the two range methods
                // below.
                return !IdChgLeftInvalid(leftBottom.IdChg) && !IdChgRightInvalid(leftBottom.IdChg);
            }
        }
        /// <summary>峰终点改变区间是否有效</summary>
        internal bool RightIdChgValid 
        {
            get
            {
                return !IdChgLeftInvalid(rightBottom.IdChg) && !IdChgRightInvalid(rightBottom.IdChg);
            }
        }
        /// <summary>峰起点信号值对应改变区间值</summary>
        internal decimal LeftChgSignal
        {
            get
            {
                // Reads the change-interval signal through cd.GetCpsSignalData, not SignalData.
                return cd.GetCpsSignalData(leftBottom.IdChg);
            }
        }
        /// <summary>峰终点信号值对应改变区间值</summary>
        internal decimal RightChgSignal
        {
            get
            {
                return cd.GetCpsSignalData(rightBottom.IdChg);
            }
        }
        /// <summary>峰的组管理类，用于处理峰的归属关系，处理合并峰识别管理</summary>
        internal GroupManager PeakGroupMngr
        {
            get { return peakGroupMngr; }
        }
        /// <summary>当前峰是否为垂直合并峰的左侧峰</summary>
        internal bool AtGroupLeftSide
        {
            get
            {
                // The short-circuit on isVerticalMergedPeak ensures the cast to VerticalPeakGroup
                // only runs when the last group really is one.
                return isVerticalMergedPeak && this.id == ((VerticalPeakGroup)peakGroupMngr.LastGroup).LeftPeak.ID;
            }
        }
        /// <summary>当前峰是否为垂直合并峰的右侧峰</summary>
        internal bool AtGroupRightSide
        {
            get
            {
                return isVerticalMergedPeak && this.id == ((VerticalPeakGroup)peakGroupMngr.LastGroup).RightPeak.ID;
            }
        }
        /// <summary>峰是否不属于任何组</summary>
        internal bool isSinglePeak
        {
            // True when the group manager holds no groups; needs peakGroupMngr, so only for peaks
            // built from a Sample.
            get { return peakGroupMngr.GroupList.Count <= 0; }
        }
        /// <summary>峰是否为垂直合并峰</summary>
        internal bool isVerticalMergedPeak
        {
            // The merge kind is judged by the last group alone, so only the most recent grouping
            // affects baseline choice.
            get { return peakGroupMngr.LastGroup != null && peakGroupMngr.LastGroup is VerticalPeakGroup; }
        }
        /// <summary>峰是否为切线合并峰</summary>
        internal bool isTangetMergedPeak
        {
            get { return peakGroupMngr.LastGroup != null && peakGroupMngr.LastGroup is TangentPeakGroup; }
        }

        private string name = "";
        private decimal areaOffset = 0;
        private string calibrationFormula = "";
        private float topTime = 0;

        private string id = "";
        private string sampleId = "";

        private PeakPoint leftBottom = null;
        private PeakPoint rightBottom = null;
        private PeakPoint top = null;

        private float leftTime = 0;
        private float rightTime = 0;

        /// <summary>
        /// Both stay null unless the Peak(Sample) constructor ran.
        /// </summary>
        private GroupManager peakGroupMngr = null;
        private ChartData cd = null;

        /// <summary>构造函数</summary>
        internal Peak() { }
        /// <summary>构造函数</summary>
        /// <param name="p">峰数据对象</param>
        internal Peak(Peak p)
        {
            // Copies display values only; the copy gets no cd, points or group manager. leftTime
            // and rightTime are taken from the source's cached fields, so they hold whatever its
            // getters last stored.
            SampleId = p.SampleId;
            Name = p.Name;
            topTime = p.TopTime;
            leftTime = p.leftTime;
            rightTime = p.rightTime;
            Width = p.Width;
            HalfWidth = p.HalfWidth;
            Area = p.Area;
            Concentration = p.Concentration;
        }
        /// <summary>构造函数</summary>
        /// <param name="sampleId">样品ID</param>
        /// <param name="name">组分名称</param>
        internal Peak(string sampleId, string name)
        {
            // Builds a detached placeholder peak with zero time, area and concentration.
            this.sampleId = sampleId;
            this.Name = name;
            topTime = 0;
            Area =0;
            Concentration = 0;
        }
        /// <summary>构造函数</summary>
        /// <param name="parent">样品数据对象</param>
        internal Peak(Sample parent)
        {
            // Parent must be non-null; this is the only constructor that wires cd and the group
            // manager.
            Parent = parent;
            cd = Parent.CData;
            peakGroupMngr = new GroupManager(this);
        }
        /// <summary>当前峰改变区间起点是否无效，（改变区间为峰点数据扩充时，判断峰起点位置）</summary>
        internal bool IdChgLeftInvalid(int idChg)
        {
            return idChg < 0;
        }
        /// <summary>当前峰改变区间终点是否无效，（改变区间为峰点数据扩充时，判断峰起点位置）</summary>
        internal bool IdChgRightInvalid(int idChg)
        {
            return idChg >= cd.IdxChgShowCnt;
        }
        /// <summary>峰信号检查</summary>
        internal bool Validate()
        {
            // Rejects a flat peak whose bottoms both lie within 0.05 of the top, e.g. left 1.00,
            // top 1.03, right 1.02 gives false.
            if (Math.Abs(LeftSignal - TopSignal) < 0.05M && Math.Abs(RightSignal - TopSignal) < 0.05M)
                return false;
            return true;
        }
        /// <summary>判断峰属性是否满足全局属性</summary>
        internal bool ValidateProperties()
        {
            // Recalculates first, then rejects a peak at or before PeakStartTime, or one below the
            // minimum area or half width.
            UpdateMainProperties();
            if (TopTime <= (float)GlobalParam.PeakStartTime || Area < GlobalParam.PeakMinArea || HalfWidth < GlobalParam.PeakMinWidth)
            {
                return false;
            }
            return true;
        }
        /// <summary>更新峰属性</summary>
        internal void UpdateProperties()
        {
            // Main values go first so the labels use the current times.
            UpdateMainProperties();
            UpdateNameProperty();
        }
        /// <summary>更新相对稳定的基本属性</summary>
        internal void UpdateMainProperties()
        {
            // Leaves all previous values untouched when a bottom is missing or the left index is
            // not before the right.
            if (leftBottom == null || rightBottom == null || leftBottom.Id >= rightBottom.Id)
                return;
            // Baseline as y = bm*t + bc in minutes; e.g. baseline 2 at 1.0 min and 4 at 2.0 min
            // gives bm 2, bc 0, and 3 under a top at 1.5 min.
            decimal leftBaseLineValue = GetBaseLineValue(leftBottom.Id);
            decimal rightBaseLineValue = GetBaseLineValue(rightBottom.Id);
            double bmValue = (double)(rightBaseLineValue - leftBaseLineValue) / (RightTime - LeftTime);
            double bcValue = (double)rightBaseLineValue - bmValue * RightTime;
            double topSignalOnBaseLine = bmValue * TopTime + bcValue;

            //峰高
            Height = TopSignal -(decimal) topSignalOnBaseLine;

            //峰高定量轴线添加峰顶交点信息，为了寻找半高线时不重要判断此点，2014/12/27
            HeightAxis = new decimal[2, 2] { { top.Id, (decimal)topSignalOnBaseLine }, { top.Id, TopSignal } };
            //半高定量轴线
            int[] widthDimensions = GetWidthCrossIdxArrByHeightScale(topSignalOnBaseLine, 0.5);
            //半高
            HalfWidth =(decimal) (cd.TimeData[widthDimensions[1]] - cd.TimeData[widthDimensions[0]])*60; //修改时间为秒

            //半高定量轴线
            HalfWidthAxis = new decimal[2, 2] { { widthDimensions[0], cd.SignalData[widthDimensions[0]] }, { widthDimensions[1], cd.SignalData[widthDimensions[1]] } };

            //获取该范围内
            double valLeft = LeftTime;
            // Fallback width ends are the bottom times, kept if no tangent can be fitted or its
            // intersection is out of range.
            double valRight = RightTime;
            // The crossings at 0.607 of the height are the points around which the side tangents
            // are fitted.
            var tangentDimensions = GetWidthCrossIdxArrByHeightScale(topSignalOnBaseLine, 0.607);
            // Fit only when a real crossing lies right of the left bottom; the default crossing
            // equals the bottom itself.
            if (tangentDimensions[0] > leftBottom.Id)
            {
                // Fits a straight line to up to 21 points around the crossing, clipped to the
                // rising side.
                double[] polyfitValue = PolyfitForInflectionPointTangent(leftBottom.Id, top.Id, tangentDimensions[0]);
                if (polyfitValue != null && polyfitValue.Length > 1)
                {
                    double fitLr = polyfitValue[1];//y=ax+b a is slope
                    double fitLe = polyfitValue[0];//y=ax+b b is int

                    // Tangent and baseline meet where a*t + b = bm*t + bc, i.e. t = (bc - b) / (a
                    // - bm); parallel lines have no meeting point and are skipped.
                    if (fitLr != bmValue)
                    {
                        valLeft = (bcValue - fitLe) / (fitLr - bmValue);
                        // An intersection before the left bottom or at or after the top is
                        // discarded in favour of LeftTime.
                        if (valLeft < LeftTime || valLeft >= TopTime)
                        {
                            valLeft = LeftTime;
                        }
                    }
                }
            }
            // Mirror of the left side, using the falling side between the top and the right
            // bottom.
            if (tangentDimensions[1] < rightBottom.Id)
            {
                double[] polyfitValue2 = PolyfitForInflectionPointTangent(top.Id, rightBottom.Id, tangentDimensions[1]);
                if (polyfitValue2 != null && polyfitValue2.Length > 1)
                {
                    double fitRr = polyfitValue2[1];//y=ax+b  a is slope
                    double fitRe = polyfitValue2[0];//y=ax+b b is int

                    if (fitRr != bmValue)
                    {
                        valRight = (bcValue - fitRe) / (fitRr - bmValue);
                        // An intersection after the right bottom or at or before the top is
                        // discarded in favour of RightTime.
                        if (valRight > RightTime || valRight <= TopTime)
                        {
                            valRight = RightTime;
                        }
                    }
                }
            }
            //用来计算底面积切线求的面积，2014/12/27 add
            Width = (decimal)((valRight - valLeft) ) * 60;//修改时间为秒

            // Trapezoid rule over each index step: mean height above baseline times the step in
            // seconds, times 1000; e.g. heights 2 and 4 over 0.01 min give (6)*1000*0.6/2 = 1800.
            decimal totalArea = 0;
            for (int i = leftBottom.Id; i < rightBottom.Id; i++)
            {
                // GetBackSignal, not the raw signal, so points inside child peaks contribute only
                // up to the child baseline.
                decimal backPrev = GetBackSignal(i);
                decimal backNext = GetBackSignal(i + 1);
                decimal baseLinePrev = GetBaseLineValue(i);
                decimal baseLineNext = GetBaseLineValue(i + 1);

                totalArea += (backPrev - baseLinePrev + backNext - baseLineNext) * 1000
                    * Convert.ToDecimal(cd.TimeData[i + 1] - cd.TimeData[i]) * 60
                    / 2;//面积已经换算成了 /分钟，2014/12/29 edit
            }
            Area = totalArea;//峰面积
        }
        /// <summary>更新其他一些不常用属性</summary>
        internal void UpdateOtherProperties()
        {
            // Same guard and baseline line as UpdateMainProperties; HalfWidth and Width must
            // already be current.
            if (leftBottom == null || rightBottom == null || leftBottom.Id >= rightBottom.Id)
                return;

            decimal leftBaseLineValue = GetBaseLineValue(leftBottom.Id);
            decimal rightBaseLineValue = GetBaseLineValue(rightBottom.Id);
            double bmValue = (double)(rightBaseLineValue - leftBaseLineValue) / (RightTime - LeftTime);
            double bcValue = (double)rightBaseLineValue - bmValue * RightTime;
            double topSignalOnBaseLine = bmValue * TopTime + bcValue;

            //理论塔板数
            if (GlobalParam.PlateNumFormula == 0 && HalfWidth != 0)
                PlateNum = (decimal)(5.54 * Math.Pow(TopTime * 60 / (double)HalfWidth, 2));
            else if (GlobalParam.PlateNumFormula == 1 && Width != 0)
                PlateNum = (decimal)(16 * Math.Pow(TopTime * 60 / (double)Width, 2));

            //分离度
            int idx = cd.PeakList.FindIndex(p => p.id == this.ID);
            if (idx > 0)
            {
                Peak pre = cd.PeakList[idx - 1];
                // Top times are in minutes and widths in seconds, so the constants carry the
                // factor 60; e.g. formula 1 with tops 2.0 and 2.5 and widths 10 and 20 gives
                // 120*0.5/30 = 2.
                if (GlobalParam.ResolutionFormula == 0 && (HalfWidth + pre.HalfWidth != 0))
                    Resolution = (decimal)(70.8 * (TopTime - pre.TopTime) / (double)(HalfWidth + pre.HalfWidth));
                else if (GlobalParam.ResolutionFormula == 1 && Width + pre.Width != 0)
                    Resolution = (decimal)(120 * (TopTime - pre.TopTime) / (double)(Width + pre.Width));
            }
            else
            {
                Resolution = 0;
            }

            //拖尾因子
            int[] tailingFactorDimensions = GetWidthCrossIdxArrByHeightScale(topSignalOnBaseLine, 0.05);
            if (tailingFactorDimensions[0] < top.Id)
                TailingFactor = (decimal)((cd.TimeData[tailingFactorDimensions[1]] - cd.TimeData[tailingFactorDimensions[0]]) * 0.5 / (TopTime - cd.TimeData[tailingFactorDimensions[0]]));
            //不对称因子
            int[] asymmetryDimensions = GetWidthCrossIdxArrByHeightScale(topSignalOnBaseLine, 0.1);
            if (asymmetryDimensions[0] < top.Id)
                Asymmetry = (decimal)((cd.TimeData[asymmetryDimensions[1]] - TopTime) / (TopTime - cd.TimeData[asymmetryDimensions[0]]));
        }
        /// <summary>更新峰的已知基本名称对应的数据</summary>
        internal void UpdateNameProperty(string name = null)
        {
            // An optional rename, then each point label becomes the name, a newline and that
            // point's time to three decimals; all three points must be set.
            if (name != null)
            {
                this.name = name;
            }
            leftBottom.Label = this.name + "\n" + LeftTime.ToString("0.000");
            rightBottom.Label = this.name + "\n" + RightTime.ToString("0.000");
            top.Label = this.name + "\n" + TopTimeStr;
        }
        /// <summary>获得设定信号高度（设定信号，设定高度系数，半宽1/2，不对称1/10，拖尾因子1/20）</summary>
        private int[] GetWidthCrossIdxArrByHeightScale(double hCrossBaseline, double scale)
        {

            //锁定宽度定量尺，计算宽度定量轴线

            //horizontal line's height
            double hLine = hCrossBaseline + ((double)TopSignal - hCrossBaseline) * scale;
            // The target level lies scale of the way from the baseline under the top to the top,
            // e.g. baseline 3, top 7, scale 0.5 gives 5. The scan goes left to right over back
            // signals and records an exact hit, or the nearer end of a segment that straddles the
            // level.
            int[] idxArr = new int[] { -1, -1 };
            int idx = 0;
            for (int j = leftBottom.Id; j < rightBottom.Id; j++)
            {
                double y1 = (double)GetBackSignal(j);
                double y2 = (double)GetBackSignal(j + 1);
                if (hLine == y1)
                {
                    idxArr[idx] = j;
                }
                else if (hLine == y2)
                {
                    idxArr[idx] = j + 1;
                }
                else if ((hLine - y1) * (hLine - y2) < 0)
                {
                    idxArr[idx] = Math.Abs(hLine - y1) < Math.Abs(hLine - y2) ? j : j + 1;
                }
                // Stop once the falling-side crossing is found; after a rising-side crossing, jump
                // j to the top so the search resumes past it for the second slot.
                if (idxArr[1] > 0)
                {
                    break;
                }
                else if (idxArr[0] >= 0 && j < top.Id)
                {
                    idx = 1;
                    j = top.Id;
                }
            }
            // A side with no crossing defaults to its bottom index, which callers use to tell
            // found from not found.
            if (idxArr[0] < 0)
            {
                idxArr[0] = leftBottom.Id;
            }
            if (idxArr[1] < 0)
            {
                idxArr[1] = rightBottom.Id;
            }
            return idxArr;
        }
        /// <summary>曲线拟合为直线</summary>
        private double[] PolyfitForInflectionPointTangent(int idxMinPrm, int idxMaxPrm, int idx)
        {
            try
            {
                // Window of idx plus or minus 10, clipped to the given range; x is time and y is
                // signal, and callers read result [0] as intercept and [1] as slope.
                int idxMin = idx - 10 > idxMinPrm ? idx - 10 : idxMinPrm;
                int idxMax = idx + 10 < idxMaxPrm ? idx + 10 : idxMaxPrm;
                int count = idxMax - idxMin + 1;
                double[] xValue = new double[count];
                double[] yValue = new double[count];

                for (int i = idxMin; i <= idxMax; i++)
                {
                    int j = i - idxMin;
                    xValue[j] = cd.TimeData[i];
                    yValue[j] = (double)cd.SignalData[i];
                }

                double[] polyfitValue = FittingFunc.Polyfit(yValue, xValue, 1);
                return polyfitValue;
            }
            catch 
            {
                return null;
            }
        }
        /// <summary>更新峰点自动单峰边界及基线</summary>
        internal void AutoRecalcTopBottomPosition(bool updateBtmByBaseline = true)
        {
            // Order matters: the top moves first, then the start-time trim. The bottoms are
            // recorded as the auto positions before baseline trimming, so SetPeakBottomToAutoId
            // restores the untrimmed ones.
            UpdateTopId();
            SetLeftTimeByGlobalParam();
            leftBottom.IdAuto = leftBottom.Id;
            rightBottom.IdAuto = rightBottom.Id;
            if (updateBtmByBaseline)
            {
                UpdateLeftBottomIdByBaseline();
                UpdateRightBottomIdByBaseline();
            }
        }
        /// <summary>单峰更新峰顶</summary>
        private void UpdateTopId()
        {
            // Starts from the current top signal, so the top moves only to a strictly higher
            // interior point; ties keep the earlier index.
            decimal maxSignal = TopSignal;
            for (int i = leftBottom.Id + 1; i < rightBottom.Id - 1; i++)
            {
                decimal signal = cd.SignalData[i];
                if (maxSignal < signal) { maxSignal = signal; top.Id = i; }
            }
        }
        /// <summary>单峰设置峰开始时间，设置过程中不能影响原峰点位置，考虑性能及直观性最原始的实现</summary>
        private void SetLeftTimeByGlobalParam()
        {
            //刷新峰点的左侧边界值（如果当前边界值小于全局峰的边界值），同时不能影响峰的顶点
            if (LeftTime < (float)GlobalParam.PeakStartTime && TopTime > (float)GlobalParam.PeakStartTime)
            {
                //从leftBottom.PositionId开始，到峰顶查找比GlobalParam.PeakStartTime大的信号起点
                for (int i = leftBottom.Id + 1; i <= top.Id; i++)
                {
                    if (cd.TimeData[i] >= (float)GlobalParam.PeakStartTime)
                    {
                        leftBottom.Id = i;
                        break;
                    }
                }
            }
        }
        /// <summary>更新峰起点的位置</summary>
        internal void UpdateLeftBottomIdByBaseline()
        {
            // If any point between the left bottom and the top dips below the baseline, the bottom
            // steps one index right and the check reruns with the new baseline, until no point is
            // below.
            for (int i = leftBottom.Id + 1; i < top.Id; i++)
            {
                if (GetBaseLineValue(i) > GetBackSignal(i))
                {
                    leftBottom.Id += 1;
                    UpdateLeftBottomIdByBaseline();
                    return;
                }
            }
        }
        /// <summary>更新最右侧顶点的位置</summary>
        internal void UpdateRightBottomIdByBaseline()
        {
            // Mirror of the left trim: the right bottom steps left while any point between it and
            // the top lies below the baseline.
            for (int i = rightBottom.Id - 1; i > top.Id; i--)
            {
                if (GetBaseLineValue(i) > GetBackSignal(i))
                {
                    rightBottom.Id -= 1;
                    UpdateRightBottomIdByBaseline();
                    return;
                }
            }
        }
        /// <summary>峰的基线函数值（当前索引）</summary>
        internal decimal GetBaseLineValue(int idx)
        {
            // Outside the bottoms the baseline is flat at the bottom signal. Inside, it comes from
            // ToolUtility.GetValueOnTwoPointLine through index positions: the group's end points
            // for a vertical merge, else this peak's bottoms.
            int idxPrm = idx;
            if (idx < leftBottom.Id)
            {
                return LeftSignal;
            }
            else if (idx > rightBottom.Id)
            {
                return RightSignal;
            }
            else
            {
                if (isVerticalMergedPeak)
                {
                    VerticalPeakGroup gp = peakGroupMngr.LastGroup as VerticalPeakGroup;
                    return ToolUtility.GetValueOnTwoPointLine(gp.LeftId, cd.SignalData[gp.LeftId], gp.RightId, cd.SignalData[gp.RightId], idxPrm);
                }
                else
                {
                    return ToolUtility.GetValueOnTwoPointLine(leftBottom.Id, LeftSignal, rightBottom.Id, RightSignal, idxPrm);
                }
            }
        }
        /// <summary>峰的基线函数值（当前改变区间索引）</summary>
        internal decimal GetChgBaseLineValue(int idxChg)
        {
            // Same rule as GetBaseLineValue, over change-interval indexes and GetCpsSignalData.
            int idxPrm = idxChg;
            if (idxChg < leftBottom.IdChg)
            {
                return LeftChgSignal;
            }
            else if (idxChg > rightBottom.IdChg)
            {
                return RightChgSignal;
            }
            else
            {
                if (isVerticalMergedPeak)
                {
                    VerticalPeakGroup gp = peakGroupMngr.LastGroup as VerticalPeakGroup;
                    return ToolUtility.GetValueOnTwoPointLine(gp.LeftIdChg, cd.GetCpsSignalData(gp.LeftIdChg), gp.RightIdChg, cd.GetCpsSignalData(gp.RightIdChg), idxPrm);
                }
                else
                {
                    return ToolUtility.GetValueOnTwoPointLine(leftBottom.IdChg, LeftChgSignal, rightBottom.IdChg, RightChgSignal, idxPrm);
                }
            }
        }
        /// <summary>当前点对应的基线信号值</summary>
        internal decimal GetBackSignal(int idx)
        {
            // Raw signal unless idx lies inside child peaks; then the lowest of those children's
            // baselines at idx is used.
            decimal result = cd.SignalData[idx];
            var peakList = GetAllChildPeak().FindAll(p => p.LeftBottom.Id <= idx && p.RightBottom.Id >= idx);
            if (peakList != null && peakList.Count > 0)
            {
                peakList.Sort((cp1, cp2) => { return cp1.GetBaseLineValue(idx).CompareTo(cp2.GetBaseLineValue(idx)); });
                result = peakList[0].GetBaseLineValue(idx);
            }
            return result;
        }
        /// <summary>当前点改变区间对应的基线信号值</summary>
        internal decimal GetChgBackSignal(int idxChg)
        {
            // Change-interval counterpart of GetBackSignal.
            decimal result = cd.GetCpsSignalData(idxChg);
            var peakList = GetAllChildPeak().FindAll(p => { return p.LeftBottom.IdChg <= idxChg && p.RightBottom.IdChg >= idxChg; });
            if (peakList != null && peakList.Count > 0)
            {
                peakList.Sort((cp1, cp2) => { return cp1.GetChgBaseLineValue(idxChg).CompareTo(cp2.GetChgBaseLineValue(idxChg)); });
                result = peakList[0].GetChgBaseLineValue(idxChg);
            }
            return result;
        }
        /// <summary>获取当前峰的直系父辈峰对象</summary>
        internal Peak GetDirectParentPeak()
        {
            return cd.GetDirectParentPeakOfRange(this.leftBottom.Id, this.rightBottom.Id);
        }
        /// <summary>获取所有下级子辈峰</summary>
        internal List<Peak> GetAllChildPeak()
        {
            // A child is any other peak in cd.PeakList whose bottoms lie within this peak's
            // bottoms, ends included, so a peak with identical bounds also counts.
            return cd.PeakList.FindAll(p => { return p.ID != this.id && leftBottom.Id <= p.LeftBottom.Id && rightBottom.Id >= p.RightBottom.Id; });
        }
        /// <summary>更改峰底位置</summary>
        internal void ChangeBottomPosition(EmPeakBottom pBottom, int newId)
        {
            // Moves the bottom only; callers must recompute properties afterwards.
            if (pBottom == EmPeakBottom.Left && leftBottom.Id != newId)
            {
                leftBottom.Id = newId;
            }
            else if (pBottom == EmPeakBottom.Right && rightBottom.Id != newId)
            {
                rightBottom.Id = newId;
            }
        }
        /// <summary>设置当前峰的左右峰点位置为自动探测索引，经常用于基线拖动中</summary>
        internal void SetPeakBottomToAutoId(bool updatePeakProperties = true)
        {
            // Saves the current bottoms in IdBk before switching to the auto ones; a second call
            // overwrites that backup with the auto ids.
            leftBottom.IdBk = leftBottom.Id;
            rightBottom.IdBk = rightBottom.Id;
            leftBottom.Id = leftBottom.IdAuto;
            rightBottom.Id = rightBottom.IdAuto;
            if (updatePeakProperties)
            {
                UpdateMainProperties();
            }
        }
        /// <summary>还原当前峰的左右峰点位置为自动探测前的位置，经常用于基线拖动中</summary>
        internal void ReturnPeakBottomToCurrentId()
        {
            // Restores the bottoms saved by SetPeakBottomToAutoId and recomputes the main values.
            leftBottom.Id = leftBottom.IdBk;
            rightBottom.Id = rightBottom.IdBk;
            UpdateMainProperties();
        }
    }

    /// <summary>峰点击信息数据结构</summary>
    [Serializable]
    internal class PeakPoint
    {
        /// <summary>
        /// Id indexes cd.TimeData and SignalData; IdAuto and IdBk hold alternate positions for
        /// baseline dragging; IdChg indexes the change-interval data.
        /// </summary>
        internal EmPeakPoint PeakPointType
        {
            get;
            set;
        }
        internal int Id
        {
            get;
            set;
        }
        internal int IdAuto
        {
            get;
            set;
        }
        internal int IdBk
        {
            get;
            set;
        }
        internal int IdChg
        {
            get;
            set;
        }
        internal string Label
        {
            get;
            set;
        }
        internal Color Color
        {
            get;
            set;
        }
        internal Peak Parent
        {
            get;
            set;
        }
        internal bool IdChgValid
        {
            get
            {
                // Needs Parent, which the Peak point setters assign.
                return !Parent.IdChgLeftInvalid(IdChg) && !Parent.IdChgRightInvalid(IdChg);
            }
        }
        public PeakPoint() { }
        internal PeakPoint(EmPeakPoint peakPointType, int id)
        {
            this.PeakPointType = peakPointType;
            this.Id = id;
            // IdChg starts equal to Id. Colour follows the point type; other types keep the
            // default Color.
            this.IdChg = id;
            switch (this.PeakPointType)
            {
                case EmPeakPoint.Normal:
                    this.Color = Color.Gray;
                    break;
                case EmPeakPoint.Bottom:
                    this.Color = Color.Blue;
                    break;
                case EmPeakPoint.Top:
                    this.Color = Color.OrangeRed;
                    break;
            }
        }
    }
}
