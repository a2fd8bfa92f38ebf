/*
 * Stores one chromatogram's time, signal, raw-line and peak lists, and builds a compressed index
 * list so that a visible window can be drawn from about 500 sampled points. The caller fills Idx,
 * TimeData and SignalData, sets IdxShowStart, then calls SetIdxChgListByShowCnt. That call picks
 * CompressRate, snaps the start to it and rebuilds IdxChg. It also rebuilds idxChgShowStart,
 * IdxChgShowCnt and every peak point's IdChg. Compressed indices passed to the getters count from
 * the first visible entry of IdxChg, so they stay valid only until the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ChromatogramComponent
{
    /// <summary>
    /// 图谱数据存储类
    /// </summary>
    [Serializable]
    internal class ChartData
    {
        #region 显示数据变量
        /// <summary>
        /// 显示数据的开始位置
        /// </summary>
        private int idxShowStart = 0;
        /// <summary>
        /// 显示数据的开始位置
        /// </summary>
        internal int IdxShowStart
        {
            get { return idxShowStart; }
            set
            {
                if (CompressRate <= 1)
                    idxShowStart = value;
                else
                {
                    // Snaps the start down to a multiple of the rate, so sampling at 0, rate,
                    // 2·rate… lands on it; for example, rate 3 and value 10 give 9.
                    idxShowStart = (value / CompressRate) * CompressRate;
                }
            }
        }
        /// <summary>
        /// 显示数据的数量
        /// </summary>
        internal int IdxShowCnt { get; set; }

        /// <summary>
        /// 变化数据显示开始位置
        /// </summary>
        private int idxChgShowStart = 0;
        /// <summary>
        /// 变化数据显示的数量
        /// </summary>
        internal int IdxChgShowCnt { get; set; }
        /// <summary>
        /// 压缩倍数
        /// 变化数据相对于实际数据的压缩倍数
        /// 数据压缩指每多少个数据取一个，会丢失数据，导致图形失真
        /// 变化数据压缩指每多少个实际数据的最大值作为一个变化数据，不会导致图形失真
        /// </summary>
        internal int CompressRate { get; set; }
        #endregion

        #region 图谱原始数据
        /// <summary>
        /// 图谱原始数据的索引列表
        /// 不压缩的情况下，此列表的数据是0，1，2，3，……，长度与SignalData一致
        /// </summary>
        internal List<int> Idx { get; set; }
        /// <summary>
        /// 图谱实际显示数据的的索引列表
        /// 此列表的数据与Idx并不相同，是Idx针对压缩之后的数据
        /// 不压缩的情况下，此列表的数据是0，1，2，3，……，长度与SignalData一致
        /// </summary>
        internal List<int> IdxChg { get; set; }
        /// <summary>
        /// 时间数据列表
        /// 坐标数据
        /// </summary>
        internal List<float> TimeData { get; set; }
        /// <summary>
        /// 信号数据列表
        /// 如果压缩，则信号数据的列表是变化值，不压缩，则信号值与实际值相同
        /// 包含视区外的数据
        /// </summary>
        internal List<decimal> SignalData { get; set; }
        /// <summary>
        /// 初始信号数据，如果压缩信号，这个值和为压缩的信号数据不同
        /// </summary>
        internal List<decimal> SignalData2 { get; set; }
        #endregion

        #region 峰数据列表
        /// <summary>
        /// 已发现的峰数据列表
        /// </summary>
        internal List<Peak> PeakList { get; set; }
        #endregion

        #region 原始数据
        /// <summary>
        /// 从设备读取来的原始数据
        /// 一行一条记录，直接从管道读取
        /// </summary>
        internal List<string> OriginalDataList { get; set; }
        #endregion

        /// <summary>
        /// 信号数据（压缩后）的最小值（下限值）
        /// </summary>
        internal decimal SignalMin { get; set; }
        /// <summary>
        /// 信号数据（压缩后）的最大值（上限值）
        /// </summary>
        internal decimal SignalMax { get; set; }

        /// <summary>
        /// The lists are still null here, so Init allocates every one of them.
        /// </summary>
        internal ChartData()
        {
            Init();
        }

        /// <summary>
        /// 初始化图谱数据
        /// </summary>
        internal void Init()
        {
            idxShowStart = 0;
            IdxShowCnt = 0;
            idxChgShowStart = 0;
            IdxChgShowCnt = 0;
            CompressRate = 1;
            // Min starts at MaxValue and max at MinValue, so the first real value replaces both.
            SignalMin = decimal.MaxValue;
            SignalMax = decimal.MinValue;
            if (Idx == null)
                Idx = new List<int>();
            else
                Idx.Clear();
            if (IdxChg == null)
                IdxChg = new List<int>();
            else
                IdxChg.Clear();
            if (TimeData == null)
                TimeData = new List<float>();
            else
                TimeData.Clear();
            if (SignalData == null)
                SignalData = new List<decimal>();
            else
                SignalData.Clear();
            if (SignalData2 == null)
                SignalData2 = new List<decimal>();
            else
                SignalData2.Clear();
            if (PeakList == null)
                PeakList = new List<Peak>();
            else
                PeakList.Clear();
            // Unlike the other lists, OriginalDataList is only created and not cleared, so its
            // existing lines survive a re-initialisation.
            if (OriginalDataList == null)
                OriginalDataList = new List<string>();
        }

        internal void ReleaseListMemory()
        {
            // Drops the copy of the uncompressed signal and shrinks the capacity of the remaining
            // lists; IdxChg and PeakList are left untouched.
            SignalData2.Clear();
            Idx.TrimExcess();
            TimeData.TrimExcess();
            SignalData.TrimExcess();
            OriginalDataList.TrimExcess();
        }

        #region 索引方法

        /// <summary>
        /// 压缩数据的索引转实际数据索引
        /// </summary>
        /// <param name="idxCps">压缩数据索引</param>
        /// <returns>实际数据索引</returns>
        internal int IdxCompressToOri(int idxCps)
        {
            int idx = 0;
            if (IdxChg.Count > 0)
            {
                // The compressed index is relative to the first visible entry; for example,
                // idxChgShowStart 40 and idxCps 5 read IdxChg[45]. Out-of-range results are
                // clamped to the ends, and an empty IdxChg yields 0.
                int idx2 = (idxCps + idxChgShowStart);
                if (idx2 < 0) idx2 = 0;
                if (idx2 >= IdxChg.Count) idx2 = IdxChg.Count - 1;
                idx = IdxChg[idx2];
            }
            return idx;
        }
        /// <summary>
        /// 实际数据索引转压缩数据索引
        /// </summary>
        /// <param name="idxOri">实际数据索引</param>
        /// <returns>压缩数据索引</returns>
        private int IdxOriToCompress(int idxOri)
        {
            // Integer division of the offset from the visible start; for example, start 900, rate
            // 3 and index 915 give 5.
            return ((idxOri - idxShowStart) / CompressRate);
        }

        #endregion

        #region 索引列表处理方法

        /// <summary>
        /// 计算压缩比率
        /// </summary>
        private void CalcCompressRate()
        {
            CompressRate = 1;
            if (IdxShowCnt > 500)
            {
                // Keeps the visible window near 500 samples; for example, 1200 points give
                // ceil(2.4) = 3.
                CompressRate = (int)Math.Ceiling(IdxShowCnt * 1.0f / 500);
            }

            // Re-runs the setter so the stored start is snapped to the newly chosen rate.
            IdxShowStart = idxShowStart;
        }

        /// <summary>
        /// 计算变化索引列表，并计算变化IdxChg、idxChgShowStart、IdxChgShowCnt、PeakList的Id
        /// </summary>
        private void SetIdxChgList()
        {
            // Must run after CalcCompressRate, because the sampling step and the window bounds
            // both use CompressRate and the snapped idxShowStart.
            IdxChg.Clear();
            idxChgShowStart = 0;
            IdxChgShowCnt = 0;
            List<PeakPoint> peakPointList = new List<PeakPoint>();
            // Gives each peak point a first estimate of its compressed position; the compressed
            // branch below overwrites these values.
            PeakList.ForEach(p =>//根据现索引重新计算峰数据信息
            {
                p.LeftBottom.IdChg = IdxOriToCompress(p.LeftBottom.Id);
                p.Top.IdChg = IdxOriToCompress(p.Top.Id);
                p.RightBottom.IdChg = IdxOriToCompress(p.RightBottom.Id);
                peakPointList.Add(p.LeftBottom);
                peakPointList.Add(p.Top);
                peakPointList.Add(p.RightBottom);
            });
            // Sorting by uncompressed Id lets the later loop walk peak points in step with the
            // sampling loop instead of searching them.
            peakPointList.Sort((pp1, pp2) => pp1.Id.CompareTo(pp2.Id));//将峰数据集合按索引排序

            // Without compression, or with no peaks, IdxChg is a plain every-rate-th sample of
            // Idx, and the peak estimates above are kept.
            if (CompressRate <= 1 || PeakList.Count <= 0)
            {
                bool flgIdxChgShowStart = false;
                for (int i = 0; i < Idx.Count; i += CompressRate)
                {
                    // The window end is inclusive, so up to IdxShowCnt + 1 source positions count
                    // as visible.
                    if (i >= idxShowStart && i <= idxShowStart + IdxShowCnt)
                    {
                        if (!flgIdxChgShowStart)
                        {
                            flgIdxChgShowStart = true;
                            idxChgShowStart = IdxChg.Count;
                        }
                        IdxChgShowCnt++;
                    }
                    IdxChg.Add(Idx[i]);
                }
                return;
            }
            // With compression, the exact index of every peak point is inserted after the sample
            // of the block that contains it, so peaks are not lost between samples.
            bool flag = false;//变化的数据idx已开始
            int peakStartIdx = 0;//上一次检查的峰数据索引开始点
            for (int i = 0; i < Idx.Count; i += CompressRate)
            {
                if (i >= idxShowStart && !flag)
                {
                    flag = true;
                    idxChgShowStart = IdxChg.Count;//变化的数据idx+1指向变化数据起点
                    // Peak points inserted before the visible start hold absolute IdxChg
                    // positions; this rebases them to the same visible-relative form used below.
                    for (int j = peakStartIdx - 1; j >= 0; j--)
                    {
                        peakPointList[j].IdChg -= idxChgShowStart;
                    }
                }
                IdxChg.Add(Idx[i]);
                if (i >= idxShowStart && i <= idxShowStart + IdxShowCnt)
                {
                    IdxChgShowCnt++;
                }

                for (; peakStartIdx < peakPointList.Count; peakStartIdx++)
                {
                    // Consumes peak points whose Id falls in the current block [i, i +
                    // CompressRate) and stops at the first one beyond it; points are never
                    // revisited.
                    if (peakPointList[peakStartIdx].Id >= i && peakPointList[peakStartIdx].Id < (i + CompressRate))
                    {
                        if (peakStartIdx > 0 && peakPointList[peakStartIdx].Id == peakPointList[peakStartIdx - 1].Id)
                        {
                            peakPointList[peakStartIdx].IdChg = peakPointList[peakStartIdx - 1].IdChg;
                        }
                        IdxChg.Add(Idx[peakPointList[peakStartIdx].Id]);
                        if (i >= idxShowStart && i <= idxShowStart + IdxShowCnt)
                        {
                            IdxChgShowCnt++;
                        }
                        // Records where the peak point was inserted, relative to the visible
                        // start, so it lines up with IdxCompressToOri.
                        peakPointList[peakStartIdx].IdChg = IdxChg.Count - 1 - idxChgShowStart;
                    }
                    else break;
                }
            }
        }

        #endregion

        #region 一次性赋值的方法

        /// <summary>
        /// 根据需要显示数据的量，计算变化索引列表，并计算变化IdxChg、idxChgShowStart、IdxChgShowCnt、PeakList的Id
        /// </summary>
        internal void SetIdxChgListByShowCnt(int showCnt)
        {
            // Sets the window size first, because the rate is derived from it.
            IdxShowCnt = showCnt;
            CalcCompressRate();
            SetIdxChgList();
        }

        #endregion

        #region 取数据方法
        /// <summary>
        /// 按压缩索引取信号数据
        /// </summary>
        /// <param name="idxCps">压缩索引</param>
        /// <returns>信号数据</returns>
        internal decimal GetCpsSignalData(int idxCps)
        {
            decimal result = 0;
            // Maps the compressed index to a source index and returns 0 when that index falls
            // outside SignalData.
            int idx = IdxCompressToOri(idxCps);
            if (idx >= 0 && idx < SignalData.Count)
            {
                result = SignalData[idx];
            }
            return result;
        }

        /// <summary>
        /// 按压缩索引取时间数据
        /// </summary>
        /// <param name="idxCps">压缩索引</param>
        /// <returns>时间数据</returns>
        internal float GetCpsTimeData(int idxCps)
        {
            float result = 0;
            int idx = IdxCompressToOri(idxCps);
            if (idx >= 0 && idx < TimeData.Count)
            {
                result = TimeData[idx];
            }
            return result;
        }
        #endregion

        /// <summary>
        /// 计算yAxis的范围
        /// </summary>
        /// <param name="ymin">Ymin，基线值</param>
        /// <param name="ymax">Ymax，最大Y值</param>
        internal void AutoCalcYRange(out decimal ymin, out decimal ymax)
        {
            // When nothing is visible, the outputs keep these sentinels (ymin > ymax), and the
            // caller must handle that.
            ymin = decimal.MaxValue;
            ymax = decimal.MinValue;
            //自动计算y轴量程
            for (int i = 0; i < IdxChgShowCnt; i++)
            {
                decimal d = GetCpsSignalData(i);
                if (d > ymax)
                {
                    ymax = d;
                }
                if (d < ymin)
                {
                    ymin = d;
                }
            }
        }

        /// <summary>
        /// 求指定区间范围内的直接父峰顶
        /// </summary>
        /// <param name="idx1">区间的落点索引，不压缩数据索引</param>
        /// <param name="idx2">区间的落点索引，不压缩数据索引</param>
        /// <returns>直接父峰顶</returns>
        internal Peak GetDirectParentPeakOfRange(int idx1, int idx2)
        {
            Peak retPeak = null;
            // Keeps peaks whose left flank (from left bottom up to before the top) or right flank
            // (from after the top to the right bottom) fully contains the range.
            List<Peak> pList = PeakList.FindAll(p => (idx1 >= p.LeftBottom.Id && idx2 < p.Top.Id) || (idx1 > p.Top.Id && idx2 <= p.RightBottom.Id));
            if (pList != null && pList.Count > 0)
            {
                int middleIdx = (idx1 + idx2) / 2;
                // Sorts descending by baseline value at the range's midpoint, so the peak with the
                // highest baseline there is returned; null when no peak qualifies.
                pList.Sort((p1, p2) => p2.GetBaseLineValue(middleIdx).CompareTo(p1.GetBaseLineValue(middleIdx)));
                retPeak = pList[0];
            }
            return retPeak;
        }

        /// <summary>
        /// 根据时间数据的索引
        /// </summary>
        /// <param name="time">时间数据</param>
        /// <returns>最近的时间值的索引</returns>
        internal int FindNearestIdxByTime(float time)
        {
            int result = 0;
            if (TimeData.Count > 0)
            {
                // Times outside the recorded span clamp to the first or last index.
                if (time <= TimeData[0])
                    result = 0;
                else if (time >= TimeData[TimeData.Count - 1])
                    result = TimeData.Count - 1;
                else
                {
                    for (int i = 0; i < TimeData.Count - 1; i++)
                    {
                        float t = TimeData[i] - time;
                        float t2 = TimeData[i + 1] - time;
                        // A non-positive product means time lies between neighbours i and i+1,
                        // assuming ascending times; for example, times 0, 0.5, 1.0 and time 0.7
                        // stop at i = 1 and return 1. On equal distances, i+1 wins. If no pair
                        // brackets the time, the result stays 0.
                        if (t * t2 <= 0)
                        {
                            result = Math.Abs(t) < Math.Abs(t2) ? i : i + 1;
                            break;
                        }
                    }
                }
            }
            return result;
        }
    }
}
