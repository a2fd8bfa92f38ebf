/*
 * Fits a quadratic from area to concentration and evaluates it in both directions. Create keeps
 * the fit only when the x² coefficient is nonzero, records on which side of the vertex the
 * calibration areas lie, and then fills the R² and expression strings. The inverse uses that
 * recorded side to choose between the two roots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region 校准样
namespace ChromatogramComponent{
    //用于生成二次函数表达的类
    [Serializable]
    class ExpX2 : CalibrationExpression {
        /// <summary>
        /// Derived field initialisers run before the base constructor, so this default is in place
        /// when the base constructor calls Create, which may overwrite it.
        /// </summary>
        private Boolean deta0Left = true;//判断当前函数的导数为0时,当横坐标值比较时属于在左边还是右边

        internal ExpX2(List<Peak> peakList):base(peakList){}

        //通过面积和浓度的集合生成二次函数表达式
        protected override void Create(double[] xArr, double[] yArr){
            modulus = FittingFunc.Polyfit(yArr, xArr, 2);
            // Before the reverse, index 2 holds what becomes modulus[0], the x² term; a zero there
            // leaves both strings empty and the expression not Valid.
            if (modulus != null && modulus.Length >= 3 && modulus[2] != 0){//检验二次项系数不为零，符合二次函数的条件
                Array.Reverse(modulus);//拟合得到的函数系数为  f(x) = Σnx<n>   需要变为 f(x) = Σ(x<n>*n）的形式
                //顶点横坐标
                double xOne = (-1) * modulus[1] / (2 * modulus[0]);
                //找到不是导数为0时对应的x的坐标 判断是在左侧还是右侧
                foreach (double d in xArr){
                    // The first area not equal to the vertex decides the side; if every area
                    // equals it, the default left side stays.
                    if (d != xOne){
                        deta0Left = d < xOne;
                        break;
                    }
                }
                CreateRSquareStr(xArr, yArr);//生成相关系数
                CreateExpressionStr();//拼接表达式公式
            }
        }

        //生成表达式y=ax2+bx+c
        protected override void CreateExpressionStr()
        {
            expression = "";
            String aStr = "";//2阶系数字符串
            String bStr = "";//1阶系数字符串
            String cStr = "";//0阶系数字符串
            //最高项系数可能为很小的数，用科学计数法表示
            if (modulus[0] != 0)
                aStr = DoubleToString(ref modulus[0]) + "x²";
            if (modulus[1] != 0)
                bStr = (modulus[1] > 0 ? " + " : " - ") + DoubleToString(ref modulus[1], true) + "x";
            if (modulus[2] != 0)
                cStr = (modulus[2] >= 0 ? " + " : " - ") + DoubleToString(ref modulus[2], true);
            expression = "y = " + aStr + bStr + cStr;
        }

        //根据表达式求y值
        internal override decimal GetYByFormula(decimal x){
            if (modulus == null || modulus.Length < 3) return -1;
            return (decimal)(modulus[0] * Math.Pow((double)x, 2) + modulus[1] * (double)x + modulus[2]);
        }

        //x y值互换 根据表达式求x值
        internal override decimal GetXByEntiFormula(decimal y){
            if (modulus == null || modulus.Length < 3) return -1;
            //拼接的一元二次方程的判别式 △ = b²-4ac
            double discriminant = (Math.Pow(modulus[1], 2) - 4 * modulus[0] * (modulus[2] - (double)y));
            //取导数为零时的横坐标值
            double xOne = (-1) * modulus[1] / (2 * modulus[0]);
            // Exact comparison: only a y that touches the vertex exactly returns it.
            if (discriminant == 0){
                return (decimal)xOne;//△==0 求得导数为0时的点的横坐标值
            }else if (discriminant > 0){
                double resultX1 = (-1 * modulus[1] + Math.Sqrt(discriminant)) / (2 * modulus[0]);//△ > 0 求根公式取加号的根
                double resultX2 = (-1 * modulus[1] - Math.Sqrt(discriminant)) / (2 * modulus[0]);//△ > 0 求根公式取减号的根
                // A root is accepted only if positive and on the same side of the vertex as the
                // data. Example: y = x² − 4x + 3 with data right of the vertex at 2; for y = 8 the
                // discriminant is 36 and the roots are 5 and −1, so 5 is returned.
                if (resultX1 > 0 && !(this.deta0Left ^ (resultX1 < xOne))){
                    return (decimal)resultX1;
                }
                if (resultX2 > 0 && !(this.deta0Left ^ (resultX2 < xOne))){
                    return (decimal)resultX2;
                }
            }
            return -1;//判别式小于零；或根不在数据所属的顶点一侧
        }
    }
}
#endregion
