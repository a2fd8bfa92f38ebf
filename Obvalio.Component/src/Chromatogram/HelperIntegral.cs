/*
 * Buffers detector points as (time, pa) pairs into IntegralList while a run is active and into
 * FreeFIDList otherwise. StartIntegral clears both lists and begins a run. StopIntegral fires the
 * save callback while the run's points are still held, then returns to free mode. GetIncrement
 * lets a display read new points from the active list, tracking its read position in Index, which
 * every mode switch resets to 0.
 */
using ChromatogramComponent;
using DuiHelpers;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Obvalio.Component.Chromatogram
{
    /// <summary>
    /// 数据积分相关创建
    /// </summary>
    public class HelperIntegral
    {
        /// <summary>
        /// 锁对象
        /// </summary>
        public object objlock = new object();

        /// <summary>
        /// 积分曲线列表
        /// </summary>
        public List<PointF> IntegralList = new List<PointF>();

        /// <summary>
        /// 无积分FID列表
        /// </summary>
        public List<PointF> FreeFIDList = new List<PointF>();

        /// <summary>
        /// 是否积分状态
        /// </summary>
        public bool IsIntegralState = false;

        /// <summary>
        /// 积分开始时间
        /// </summary>
        public DateTime InteralStartTime = DateTime.Now;

        /// <summary>
        /// 分析样品名称
        /// </summary>
        public string AnalysisSampleName = null;

        /// <summary>
        /// 积分曲线临时储存数据
        /// </summary>
        public List<PointF> IntegralTemp = new List<PointF>();

        /// <summary>
        /// 光谱图读取(积分曲线和FID数据读取)委托
        /// </summary>
        public Action Action_ResetCurve;

        /// <summary>
        /// 保存光谱图(保存当前积分或FID曲线数据)委托
        /// </summary>
        public Action Action_SaveCurve;

        /// <summary>
        /// 读取下标
        /// </summary>
        public int Index = 0;

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="time"></param>
        /// <param name="pa"></param>
        public void AddIntegral(float time, float pa)
        {
            try
            {
                // The flag is checked on each call, so points arriving around a switch land in
                // whichever list is active at that moment.
                if (IsIntegralState)
                    IntegralList.Add(new PointF(time, pa));
                else
                    FreeFIDList.Add(new PointF(time, pa));
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Syslog);
            }
        }

        /// <summary>
        /// 开始积分
        /// </summary>
        /// <param name="samplename"></param>
        public void StartIntegral(string samplename)
        {
            try
            {
                IsIntegralState = true;
                InteralStartTime = DateTime.Now;
                AnalysisSampleName = samplename;
                IntegralList.Clear();
                FreeFIDList.Clear();
                Index = 0;
                Action_ResetCurve?.Invoke();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Syslog);
            }
        }

        /// <summary>
        /// 停止积分
        /// </summary>
        public void StopIntegral()
        {
            // Only this method takes objlock. The lock object is public, so other code can hold it
            // to keep a stop from running in the middle of its own steps.
            lock (objlock)
            {
                try
                {
                    // The save callback runs while IsIntegralState is still true and IntegralList
                    // holds the finished run. IntegralList is not cleared here and keeps that run
                    // until the next StartIntegral.
                    Action_SaveCurve?.Invoke();
                    IsIntegralState = false;
                    InteralStartTime = DateTime.Now;
                    AnalysisSampleName = "FreeSample";
                    FreeFIDList.Clear();
                    Index = 0;
                    Action_ResetCurve?.Invoke();
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Syslog);
                }
            }
        }

        /// <summary>
        /// 获取增量数据
        /// </summary>
        /// <returns></returns>
        public List<PointF> GetIncrement()
        {
            List<PointF> result = new List<PointF>();
            try
            {
                if (IsIntegralState)
                {
                    // Each read returns everything from Index to the end, then sets Index to the
                    // last position, so the next read starts again at the last point returned. For
                    // example, 5 points give points 0 to 4 and Index 4, and after 3 more arrive
                    // the next read gives points 4 to 7.
                    if (IntegralList.Count - Index > 0)
                    {
                        result = IntegralList.GetRange(Index, IntegralList.Count - Index);
                        Index = IntegralList.Count - 1;
                    }
                    else
                    {
                        // With Index kept by these methods, this branch is reached only when the
                        // active list is empty, since otherwise the last point is returned again.
                        Action_ResetCurve?.Invoke();
                    }
                }
                else
                {
                    if (FreeFIDList.Count - Index > 0)
                    {
                        result = FreeFIDList.GetRange(Index, FreeFIDList.Count - Index);
                        Index = FreeFIDList.Count - 1;
                    }
                    else
                    {
                        Action_ResetCurve?.Invoke();
                    }
                }
                if (Index < 0) Index = 0;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Syslog);
            }
            return result;
        }

        /// <summary>
        /// 清除FID
        /// </summary>
        public void ClearFID()
        {
            // Does nothing during a run, so the run's points and start time are not reset from
            // here.
            if (!IsIntegralState)
            {
                FreeFIDList.Clear();
                InteralStartTime = DateTime.Now;
                Index = 0;
            }
        }

    }
}
