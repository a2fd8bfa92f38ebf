/*
 * Holds the calibration data for one named component: its calibration peaks keyed by
 * concentration, the fitted expressions kept in area order, and the retention-time window used to
 * identify it. A concentration is read from an area by picking the expression whose area range
 * holds it, with the first and last expressions covering areas beyond all ranges; the reverse
 * lookup does the same over concentration ranges. Removing peaks by concentration or by sample
 * also drops every expression built from those peaks, so the two collections stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region 校准样
namespace ChromatogramComponent{
    //校准成分类
    [Serializable]
    class CalibrationElement{
        private string elementName = "";   //峰名称
        private float identifyRangeMin = 0;//定性范围最小（min）
        private float identifyRangeMax = 0;//定性范围最大（min）
        private float identifyTopTime = 0;//定性峰顶时间（min）
        private SelfIdentifyOffsetType caEmTopIdentifyOffsetType = SelfIdentifyOffsetType.GlobalSet;//计算定性范围的类型
        private float caFixedNum = 0;
        private float manualFixed1 = 0;
        private float manualFixed2 = 0;
        /// <summary>
        /// Kept in ascending AreaRangeMin order by AddExpression; the fallbacks in both lookups
        /// depend on list position.
        /// </summary>
        internal List<CalibrationExpression> ExpressionList = new List<CalibrationExpression>();      //所有校准表达式
        /// <summary>
        /// Keyed by concentration, so at most one peak per concentration level.
        /// </summary>
        internal Dictionary<decimal, Peak> AllPeakDic = new Dictionary<decimal, Peak>();               //所有校准峰 key 浓度

        //属性
        internal string ElementName { get { return elementName; } }
        internal float IdentifyRangeMin { get { return identifyRangeMin; } set { identifyRangeMin = value; } }
        internal float IdentifyRangeMax { get { return identifyRangeMax; } set { identifyRangeMax = value; } }
        internal float IdentifyTopTime { get { return identifyTopTime; } set { identifyTopTime = value; } }
        internal SelfIdentifyOffsetType CaEmTopIdentifyOffsetType { get { return caEmTopIdentifyOffsetType; } set { caEmTopIdentifyOffsetType = value; } }
        internal float CaFixedNum { get { return caFixedNum; } set { caFixedNum = value; } }
        internal float ManualFixed1 { get { return manualFixed1; } set { manualFixed1 = value; } }
        internal float ManualFixed2 { get { return manualFixed2; } set { manualFixed2 = value; } }

        internal CalibrationElement(string name){
            elementName = name;
        }

        //通过峰面积按对应表达式计算浓度
        internal decimal GetConcentrationByFormula(decimal area, out String formulaStr){
            formulaStr = "";
            // Find takes the first expression whose closed area range holds the area. Example:
            // with ranges [100,500] and [600,900], area 50 falls back to the first and area 1000
            // to the last, but area 550 lies in the gap, matches nothing and ends at -1.
            CalibrationExpression exp = ExpressionList.Find(e => e.AreaRangeMin <= area && e.AreaRangeMax >= area);
            if (exp == null && ExpressionList.Count > 0){
                if (area < ExpressionList[0].AreaRangeMin){
                    exp = ExpressionList[0];
                }else if (area > ExpressionList[ExpressionList.Count - 1].AreaRangeMax){
                    exp = ExpressionList[ExpressionList.Count - 1];
                }
            }
            if (exp != null && exp.Valid){
                formulaStr = exp.Expression;
                return exp.GetYByFormula(area);
            }
            // -1 also covers an empty list or an expression that is not Valid; callers treat any
            // non-positive result as no concentration.
            return -1;

        }

        //翻转获取相应浓度在校准曲线上对应的面积
        internal decimal GetPeakAreaByEntiFormula(decimal concentration){
            // The list is sorted by area, not concentration, so the first and last expressions
            // used as fallbacks here are those with the lowest and highest AreaRangeMin.
            CalibrationExpression exp = ExpressionList.Find(e => e.ConcentrationRangeMin <= concentration && e.ConcentrationRangeMax >= concentration);
            if (exp == null && ExpressionList.Count > 0){
                if (concentration < ExpressionList[0].ConcentrationRangeMin){
                    exp = ExpressionList[0];
                }else if (concentration > ExpressionList[ExpressionList.Count - 1].ConcentrationRangeMax){
                    exp = ExpressionList[ExpressionList.Count - 1];
                }
            }
            if (exp != null && exp.Valid){
                return exp.GetXByEntiFormula(concentration);
            }
            return -1;
        }

        //添加校准峰，同浓度但不同样品时替换
        internal void AddPeak(Peak addP){
            // A peak at an existing concentration replaces the stored one only when it comes from
            // another sample; a second peak from the same sample is ignored and the first is kept.
            if (AllPeakDic.ContainsKey(addP.Concentration)){
                if (addP.SampleId != AllPeakDic[addP.Concentration].SampleId){
                    AllPeakDic[addP.Concentration] = addP;
                }
            }else{
                AllPeakDic.Add(addP.Concentration, addP);
            }
        }

        //删除当前校准样中的某个浓度
        internal void DelPeakByConcentration(decimal concentration){
            // Every expression that used this concentration as a fitting point is dropped together
            // with the peak.
            ExpressionList.RemoveAll(exp => exp.PeakDic.Keys.Contains(concentration));
            AllPeakDic.Remove(concentration);
        }

        //此样品ID对应的峰的名称和浓度匹配（传入峰的样品ID必须是此项目中的样品id）
        private Boolean JudgePeakByChangedSample(Peak p, Sample sample){
            // True when the peak came from this sample and the sample either holds a named,
            // positive-concentration peak of that name whose concentration or area differs, or
            // holds no such peak at all; the last clause matches a peak from another sample when
            // this sample has a same-name peak at the same concentration.
            return p.SampleId == sample.Id
                && ((sample.CData.PeakList.Exists(sp => !string.IsNullOrEmpty(sp.Name) && sp.Concentration > 0 && sp.Name == p.Name && (sp.Concentration != p.Concentration || sp.Area != p.Area)))  //同一个峰子名称相同，但改变了浓度和面积
                || !sample.CData.PeakList.Exists(sp => !string.IsNullOrEmpty(sp.Name) && sp.Concentration > 0 && sp.Name == p.Name))//样品中没有峰 子名称相同且有浓度
                || (p.SampleId != sample.Id && sample.CData.PeakList.Exists(sp => !string.IsNullOrEmpty(sp.Name) && sp.Concentration > 0 && sp.Name == p.Name && sp.Concentration == p.Concentration));//其他样品中同名同浓度的峰
        }

        //传入指定样品，删除该样品对应的所有校准峰
        internal void DelPeaksBySample(Sample sample){
            ExpressionList.RemoveAll(exp => exp.PeakDic.Values.ToList().Exists(expP => JudgePeakByChangedSample(expP, sample)));
            // Keys are copied to a list first so entries can be removed while iterating.
            AllPeakDic.Keys.ToList().ForEach(c =>  {
                Peak peak = AllPeakDic[c];
                if (JudgePeakByChangedSample(peak, sample)){
                    AllPeakDic.Remove(c);
                }
            });
        }

        //判断当前样品是否是表达式中相关峰对应的样品
        internal Boolean HasExpressionRelatedSample(Sample sample){
            return ExpressionList.Exists(exp => exp.PeakDic.Values.ToList().Exists(expP => JudgePeakByChangedSample(expP, sample)));
        }

        //获取与参数表达式有面积范围重合的所有表达式
        internal List<CalibrationExpression> GetOverLapExpressions(CalibrationExpression ce){
            // Overlap is tested on open intervals: ranges that only touch, such as [100,500] and
            // [500,800], do not count.
            return ExpressionList.FindAll(e => !(e.AreaRangeMin >= ce.AreaRangeMax || e.AreaRangeMax <= ce.AreaRangeMin));
        }

        //增加表达式(强制递增排序)
        internal void AddExpression(CalibrationExpression ce){
            ExpressionList.Add(ce);
            // Re-sorting after each add keeps the first/last fallbacks of the lookups in area
            // order.
            ExpressionList.Sort((e1, e2) => e1.AreaRangeMin.CompareTo(e2.AreaRangeMin));
        }

        //删除传入的表达式
        internal void RemoveExpressionRange(List<CalibrationExpression> ceList){
            // Entries not in the list are skipped, since List.Remove then just returns false.
            ceList.ForEach(ce => ExpressionList.Remove(ce));
        }

        //获取该成分校准所有峰顶时间的均值（如果有表达式则取表达式中的峰顶时间均值）
        internal float GetAvgTopTimeInPeakDic(){
            // -1 marks an element with no peaks.
            float result = -1;
            if (this.AllPeakDic.Count > 0){
                List<Peak> pList = this.AllPeakDic.Values.ToList();
                if (this.ExpressionList.Count > 0){
                    // With expressions present only peaks used by some expression count; if none
                    // are, Average receives an empty list and throws InvalidOperationException.
                    pList = pList.FindAll(p => { return this.ExpressionList.Exists(e => e.PeakDic.Values.ToList().Contains(p)); });
                }
                result = pList.Average(p => p.TopTime);
            }
            return result;
        }
    }
}
#endregion
