/*
 * Base for a calibration curve fitted from peaks, mapping peak area (x) to concentration (y). The
 * constructor records the peaks by concentration, computes the area and concentration ranges the
 * curve applies to, and passes the point arrays to the virtual Create. Subclasses fit coefficients
 * into modulus there and then fill the R² and expression strings with the shared helpers. Valid
 * only becomes true once both strings are set.
 */
using System;
using System.Collections.Generic;

#region 校准样
namespace ChromatogramComponent{
    //校准表达式基类
    [Serializable]
    class CalibrationExpression{
        protected double[] modulus = null;      //待赋值的系数集合
        protected String expression = "";       //表达式
        protected String r2 = "";               //相关性
        protected decimal areaRangeMin = -1;    //表达式峰面积应用范围最小
        protected decimal areaRangeMax = -1;    //表达式峰面积应用范围最大
        protected decimal concentrationRangeMin = -1;    //表达式浓度应用范围最小
        protected decimal concentrationRangeMax = -1;    //表达式浓度应用范围最大
        protected bool forceZero = false;//强制零（bool类型）
        internal Dictionary<decimal, Peak> PeakDic = new Dictionary<decimal,Peak>();
        //表达式属性
        internal String Expression { get { return expression; } }
        /// <summary>
        /// r2 is set only when R² lies in [0,1], so a fit outside that range, or with no fit at
        /// all, leaves the expression unusable to CalibrationElement's lookups.
        /// </summary>
        internal bool Valid { get { return !String.IsNullOrEmpty(expression) && !String.IsNullOrEmpty(r2); } }
        internal String R2 { get { return r2; } }
        internal decimal AreaRangeMin { get { return areaRangeMin; } }
        internal decimal AreaRangeMax { get { return areaRangeMax; } }
        internal decimal ConcentrationRangeMin { get { return concentrationRangeMin; } }
        internal decimal ConcentrationRangeMax { get { return concentrationRangeMax; } }
        internal bool ForceZero { get { return forceZero; } }     
        internal CalibrationExpression(List<Peak> peakList){
            CreateExpression(peakList);
        }

        internal CalibrationExpression(List<Peak> peakList,bool forceZero){
            // Assigned before CreateExpression because the subclass Create reads forceZero during
            // construction.
            this.forceZero = forceZero;
            CreateExpression(peakList);
        }

        //通过峰的集合生成表达式
        private void CreateExpression(List<Peak> peakList){
            expression = "";
            r2 = "";
            // A null or empty list leaves both strings empty and every range at -1, so the
            // expression is never Valid.
            if (peakList != null && peakList.Count > 0){
                // Starting from the extremes lets the first peak set both bounds.
                areaRangeMin = decimal.MaxValue;
                areaRangeMax = decimal.MinValue;
                concentrationRangeMin = decimal.MaxValue;
                concentrationRangeMax = decimal.MinValue;
                int dataPoints = peakList.Count;
                double[] xArr = new double[dataPoints];//待拟合的x集合
                double[] yArr = new double[dataPoints];//待拟合的y集合
                for (int i = 0; i < dataPoints; i++){
                    Peak p = peakList[i];
                    // Peaks that share a concentration keep only the last in PeakDic, yet each one
                    // still adds a point to the fit.
                    if(PeakDic.ContainsKey(p.Concentration))
                        PeakDic[p.Concentration] = p;
                    else
                        PeakDic.Add(p.Concentration,p);
                    //获取该表达式适用的峰面积上限和下限和浓度上限下限
                    areaRangeMin = p.Area > areaRangeMin ? areaRangeMin : p.Area;
                    areaRangeMax = p.Area < areaRangeMax ? areaRangeMax : p.Area;
                    concentrationRangeMin = p.Concentration > concentrationRangeMin ? concentrationRangeMin : p.Concentration;
                    concentrationRangeMax = p.Concentration < concentrationRangeMax ? concentrationRangeMax : p.Concentration;
                    xArr[i] = (double)p.Area;
                    yArr[i] = (double)p.Concentration;
                }
                // Example: peaks (area 100, conc 1) and (area 300, conc 3) give area range
                // [100,300], concentration range [1,3], and xArr {100,300}, yArr {1,3}.
                Create(xArr, yArr);
            }
        }

        //double转字符串，并按保留的位数修正入参
        protected String DoubleToString(ref double dbl, Boolean absFlg = false){
            string result = "";
            double dblSource = (absFlg ? Math.Abs(dbl) : dbl);
            // When absFlg is false, every negative value also takes this branch.
            if (dblSource < 0.01){
                result = dblSource.ToString("0.000000e+0");
                //按指数大小确定需要保留的小数位数
                int floatNum = 0;
                // Example: 0.00123456789 formats as 1.234568e-3; exponent -3 gives 6 + 3 = 9
                // decimals, passed to ToolUtility.Round0 with the coefficient. Above 15 decimals
                // the value is left unrounded.
                if (int.TryParse(result.Split('e', 'E')[1], out floatNum)){
                    floatNum = 6 + Math.Abs(floatNum);
                    if (floatNum <= 15){
                         dbl = ToolUtility.Round0(dbl, floatNum);
                    }
                }
            }else{
                result = dblSource.ToString("0.000000");
                // Values of 0.01 or more keep six decimals in both the string and the rounding
                // call.
                dbl = ToolUtility.Round0(dbl, 6);
            }
            return result;
        }
        
        //生成相关性R²指数
        protected void CreateRSquareStr(double[] xArr, double[] yArr){
            int dataPoints = yArr.Length;
            double[] fitYArr = new double[dataPoints];//拟合的y集合
            for (int i = 0; i < dataPoints; i++){
                // Uses the subclass's GetYByFormula, so it must run after modulus is in its final
                // order.
                fitYArr[i] = (double)GetYByFormula((decimal)xArr[i]);
            }
            double rSquare = FittingFunc.CalRSquare(xArr, yArr, fitYArr);
            if (rSquare >= 0 && rSquare <= 1){
                r2 = " R² = " + rSquare.ToString("0.000000");
            }
        }

        //生成表达式（由子类实现）
        protected virtual void Create(double[] xArr, double[] yArr){}

        //通过公式根据面积获得浓度
        internal virtual decimal GetYByFormula(decimal x){ return 0; }

        //通过公式计算相应浓度对应的面积
        internal virtual decimal GetXByEntiFormula(decimal y){ return 0; }

        //创建表达式
        protected virtual void CreateExpressionStr(){}
    }
}
#endregion
