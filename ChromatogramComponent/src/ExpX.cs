using System;
using System.Collections.Generic;
using System.Linq;

#region 校准样
namespace ChromatogramComponent{
    //用于生成一次函数表达式的类
    [Serializable]
    class ExpX : CalibrationExpression {
        internal ExpX(List<Peak> peakList,bool forceZero):base(peakList,forceZero){}

        //通过面积和浓度的集合生成一次函数表达式
        protected override void Create(double[] xArr, double[] yArr){
            modulus = FittingFunc.Polyfit(yArr,xArr, 1);
            if (modulus != null && modulus.Length >= 2){
                // This tests the constant before the reverse, i.e. the lowest-order coefficient; only
                // an intercept whose magnitude is below 1E-09 is zeroed.
                if (this.forceZero && Math.Abs(modulus[0]) < 1E-09){//强制零时，常数项过小则置零
                    modulus[0] = 0;   
                }
                // After reversing, modulus[0] is the slope and modulus[1] the intercept.
                Array.Reverse(modulus);//拟合得到的函数系数为  f(x) = Σnx<n>   需要变为 f(x) = Σ(x<n>*n）的形式
                // R² is computed before formatting, so it uses the unrounded coefficients;
                // DoubleToString then rounds modulus in place.
                CreateRSquareStr(xArr, yArr);//生成相关系数
                CreateExpressionStr();//拼接表达式公式
            }
        }

        //生成表达式y=ax+b
        protected override void CreateExpressionStr(){
            expression = "";
            String rateStr = "";//斜率字符串
            String interceptStr = "";//截距字符串
            //斜率
            if (modulus[0] != 0)
                rateStr = DoubleToString(ref modulus[0]) + "x";
            //截距
            if (modulus[1] != 0)
                interceptStr = (modulus[1] > 0 ? " + " : " - ") + DoubleToString(ref modulus[1], true);
            expression = "y = " + rateStr + interceptStr;
        }

        //根据表达式求y值
        internal override decimal GetYByFormula(decimal x){
            if (modulus == null || modulus.Length < 2) return -1;
            return (decimal)(modulus[0] * (double)x + modulus[1]);
        }

        //x y值互换 根据表达式求x值
        internal override decimal GetXByEntiFormula(decimal y){
            if (modulus == null || modulus.Length < 2) return -1;
            // A zero slope gives an infinite or NaN double, and the decimal cast then throws.
            return (decimal)(((double)y - modulus[1]) / modulus[0]);
        }
    }
}
#endregion
