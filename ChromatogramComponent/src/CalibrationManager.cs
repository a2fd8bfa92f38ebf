/*
 * Keeps one CalibrationElement per peak name and drives calibration and identification with them.
 * AddCalibrationSample first strips the sample's earlier calibration peaks, then files each named
 * peak with positive concentration under its name and reorders the elements by top time.
 * CalcIdentifyRange turns each element's peaks into an averaged retention-time window.
 * IdentifyElement then names a peak either by its position in the sample or by that window, and
 * for test samples converts its net area into a concentration through the element's expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region 校准样
namespace ChromatogramComponent{
    //校准管理类
    [Serializable]
    class CalibrationManager{
        private Dictionary<String, CalibrationElement> calElementDic = new Dictionary<String, CalibrationElement>();  //成分校准样表达式集合 
        /// <summary>
        /// Reset to the current day in yyyyMMdd form whenever Clear runs.
        /// </summary>
        private String memo = System.DateTime.Now.ToString("yyyyMMdd");
        //属性
        internal Dictionary<String, CalibrationElement> CalElementDic{
            get{return calElementDic;}
            set { calElementDic = value;}
        }
        internal String Memo{
            get{return memo;}
            set{memo = value;}
        }

        //删除该样品对应的校准峰
        private void DelSample(Sample sample){
            // Keys are copied first because elements left with no peaks are removed from the
            // dictionary inside the loop.
            calElementDic.Keys.ToList().ForEach(pName =>{
                CalibrationElement ce = calElementDic[pName];
                ce.DelPeaksBySample(sample);
                if (ce.AllPeakDic.Count <= 0){
                    calElementDic.Remove(pName);
                }
            });
        }

        //校准峰增加样品中所有峰参与，返回成功标志
        internal bool AddCalibrationSample(Sample sample){
            bool result = false;
            // Runs before adding so that re-adding a sample replaces, rather than duplicates, its
            // earlier peaks and the expressions built on them.
            DelSample(sample);  //删除该样品对应的校准峰
            CalibrationElement calElement = null;    //该项目所有样品的所有名称校准峰归类集合
            sample.CData.PeakList.ForEach(p =>{
                // Only peaks with a non-blank name and a concentration above zero become
                // calibration peaks; each is stored as a new Peak built from p.
                if (!String.IsNullOrEmpty(p.Name.Trim()) &&  p.Concentration > 0){
                    //当前峰为新样品的已浓度化的校准峰
                    if (calElementDic.ContainsKey(p.Name)){
                        calElement = calElementDic[p.Name];
                    }else{
                        calElement = new CalibrationElement(p.Name);
                        calElementDic.Add(p.Name, calElement);
                    }
                    calElement.AddPeak(new Peak(p));
                    result = true;
                }
            });
            if (result){//有效的计算校准样结果，峰名称的排序
                // The dictionary is rebuilt ordered by the top time of the first peak in each
                // element, and position-based identification indexes this order. Index 0 exists
                // here because emptied elements were removed and every new element received a
                // peak.
                this.calElementDic = (from ce in calElementDic orderby ce.Value.AllPeakDic.Values.ToList()[0].TopTime select ce).ToDictionary(p => p.Key, o => o.Value);
            }
            return result;
        }

        //通过该峰TopTime，判断是否在校准峰的匹配频次范围内
        internal bool IdentifyElement(Peak p,bool calcConcentrationFlg=true){
            bool result = false;
            if (calElementDic.Count > 0){
                // Cleared first so a peak that matches no element ends up unnamed.
                p.Name = "";
                List<CalibrationElement> ceList = calElementDic.Values.ToList<CalibrationElement>();
                CalibrationElement theCalE = null;
                //根据峰在样品中的顺序进行定性
                if (p.Parent != null && p.Parent.PeakOrderIdentify){
                    // The peak's index in its sample selects the element at the same index; an
                    // index past the element count leaves the peak unidentified.
                    int idx = p.Parent.GetIdxInPeakList(p);
                    if (idx < ceList.Count){
                        theCalE = ceList[idx];
                    }
                }else{
                    //是否有校准样成分定性范围包含当前峰，如果有则去距离峰顶时间最近的一个
                    List<CalibrationElement> theCalEList = ceList.FindAll(ce => ce.IdentifyRangeMax > 0 && p.TopTime >= ce.IdentifyRangeMin && p.TopTime <= ce.IdentifyRangeMax);
                    if (theCalEList.Count > 0){
                        theCalE = theCalEList[0];
                        if (theCalEList.Count > 1){
                            float minDis = float.MaxValue;
                            foreach (CalibrationElement ce in theCalEList){
                                float dis = Math.Abs(ce.IdentifyTopTime - p.TopTime);
                                // The strict comparison keeps the earlier element when distances
                                // tie. Example: top time 5.0 inside two windows with
                                // IdentifyTopTime 4.8 and 5.1 gives distances 0.2 and 0.1, so the
                                // second is chosen.
                                if (dis < minDis){
                                    minDis = dis;
                                    theCalE = ce;
                                }
                            }
                        }
                    }
                }
                //存在该峰的成分校准样定性 则赋名称， 并计算浓度（如果是计算样品）
                if (theCalE != null){
                    p.Name = theCalE.ElementName;
                    Sample s = p.Parent;
                    if (calcConcentrationFlg && s.SampleType == EmSampleType.TestSample){//如果是样品计算 面积偏移+浓度
                        // The offset is set before AreaNet is read for the lookup below; a name
                        // missing from NameAreaOffsetDic gets 0.
                        if (s.NameAreaOffsetDic != null && s.NameAreaOffsetDic.ContainsKey(p.Name)){
                            p.AreaOffset = s.NameAreaOffsetDic[p.Name];
                        }else{
                            p.AreaOffset = 0;
                        }
                        String formulaStr = "";//本次计算所用的校准样表达式
                        decimal concentration = theCalE.GetConcentrationByFormula(p.AreaNet, out formulaStr);
                        // GetConcentrationByFormula returns -1 when no expression applies, so any
                        // non-positive result stores 0 and leaves the result false.
                        if (concentration > 0){
                            p.Concentration = concentration;
                            result = true;
                        }else{
                            p.Concentration = 0;
                        }
                        // Holds the expression text used, or an empty string when none applied.
                        p.CalibrationFormula = formulaStr;
                    }else{//不计算浓度时只定性
                        result = true;
                    }
                    p.UpdateNameProperty();
                }
            }
            return result;
        }

        //校准样对应的所有峰，根据配置的定性计算校准样定性范围、峰顶时间
        internal void CalcIdentifyRange(){
            calElementDic.Values.ToList().ForEach(ce =>{
                //成分的定性范围和峰顶时间重置
                ce.IdentifyRangeMin = 0;
                ce.IdentifyRangeMax = 0;
                ce.IdentifyTopTime = 0;

                if (ce.AllPeakDic.Count > 0){
                    List<Peak> peakList = ce.AllPeakDic.Values.ToList();
                    if (ce.ExpressionList.Count > 0){
                        // Same peak filter as GetAvgTopTimeInPeakDic: when expressions exist, only
                        // their peaks shape the window.
                        peakList = peakList.FindAll(p => { return ce.ExpressionList.Exists(bre => bre.PeakDic.Values.ToList().Contains(p)); });
                    }
                    if (peakList.Count > 0){
                        foreach (Peak p in peakList){
                            float min = 0, max = 0, fixNum = 0;
                            // Element settings take precedence, and any other element type falls
                            // back to the global setting. Example with CaFixed: CaFixedNum 6 gives
                            // 6/60 = 0.1, so a top time of 2.5 yields [2.4, 2.6].
                            if (ce.CaEmTopIdentifyOffsetType == SelfIdentifyOffsetType.CaFixed){
                                fixNum = (float)Math.Abs(ce.CaFixedNum) / 60f;
                                min = p.TopTime - fixNum;
                                max = p.TopTime + fixNum;
                            }else if (ce.CaEmTopIdentifyOffsetType == SelfIdentifyOffsetType.ManualFixed){
                                // Manual values are used as given for every peak, so their average
                                // equals them.
                                min = ce.ManualFixed1;
                                max = ce.ManualFixed2;
                            }else if (GlobalParam.TopIdentifyOffsetType == EmTopIdentifyOffsetType.HalfWidth){
                                // Half of the half-width on each side, after the same 1/60
                                // scaling.
                                fixNum = (float)p.HalfWidth / 60f / 2f;
                                min = p.TopTime - fixNum;
                                max = p.TopTime + fixNum;
                            }else if (GlobalParam.TopIdentifyOffsetType == EmTopIdentifyOffsetType.PeakWidth){
                                fixNum = (float)p.Width / 60f / 2f;
                                min = p.TopTime - fixNum;
                                max = p.TopTime + fixNum;
                            }else if (GlobalParam.TopIdentifyOffsetType == EmTopIdentifyOffsetType.Fixed){
                                fixNum = (float)GlobalParam.TopIdentifyOffset / 60f;
                                min = p.TopTime - fixNum;
                                max = p.TopTime + fixNum;
                            }else if (GlobalParam.TopIdentifyOffsetType == EmTopIdentifyOffsetType.PeakBottom){
                                // If no global type matches, min and max stay 0 and the peak adds
                                // zeros to the sums.
                                min = p.LeftTime;
                                max = p.RightTime;
                            }
                            // The swap keeps min below max, for example when the manual values are
                            // entered in reverse.
                            if (min > max){
                                float tmp = min;
                                min = max;
                                max = tmp;
                            }
                            ce.IdentifyRangeMin += min;
                            ce.IdentifyRangeMax += max;
                            ce.IdentifyTopTime += p.TopTime;
                        }
                        // Sums become averages: windows [2.4,2.6] and [2.5,2.7] with top times 2.5
                        // and 2.6 give [2.45,2.65] and 2.55.
                        ce.IdentifyRangeMin /= peakList.Count;
                        ce.IdentifyRangeMax /= peakList.Count;
                        ce.IdentifyTopTime /= peakList.Count;
                    }
                }
            });
        }

        //判断该样品是否与校准表达式中的峰相关
        internal bool HasExpressionRelatedSample(Sample sample){
            // True when any element has an expression built from a peak that
            // JudgePeakByChangedSample matches for this sample.
            return this.calElementDic.Values.ToList().Exists(ce => ce.HasExpressionRelatedSample(sample));
        }

        //数据清空
        internal void Clear(){
            this.calElementDic.Clear();
            this.memo = System.DateTime.Now.ToString("yyyyMMdd");
        }

    }
}
#endregion
