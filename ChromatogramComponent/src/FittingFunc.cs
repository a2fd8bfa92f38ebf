/*
 * Fits a least-squares polynomial and measures how well it fits. The x values are first scaled
 * into [-1, 1] and the normal equations are built on them. Gauss-Jordan elimination with partial
 * pivoting then solves the equations, and the scaling is undone in each coefficient. CalRSquare
 * compares fitted values against the data.
 */
using System;

namespace ChromatogramComponent
{
    /// <summary>
    /// 曲线拟合：最小二乘多项式拟合及相关系数R²
    /// </summary>
    internal static class FittingFunc
    {
        /// <summary>
        /// 最小二乘多项式拟合 y = Σ c[k]·x^k
        /// </summary>
        /// <returns>系数c，低阶在前（c[0]为常数项）；无法求解时返回null</returns>
        internal static double[] Polyfit(double[] y, double[] x, int order)
        {
            // An order-k fit has k+1 unknowns, so at least that many points are needed; a straight
            // line needs two.
            int n = order + 1;
            if (x == null || y == null || x.Length != y.Length || x.Length < n)
                return null;
            // x按最大绝对值缩放后建立正规方程，避免面积值的高次幂失去精度
            double scale = 0;
            // Scaling by the largest |x| keeps every power of x between -1 and 1; all-zero x would
            // divide by zero, so the next line sets the scale to 1 instead.
            foreach (double v in x) scale = Math.Max(scale, Math.Abs(v));
            if (scale == 0) scale = 1;
            double[,] a = new double[n, n + 1];
            double[] pw = new double[n];
            for (int i = 0; i < x.Length; i++)
            {
                pw[0] = 1;
                // pw[k] holds (x/scale)^k. Row r of a accumulates Σpw[r]·pw[c], and the last
                // column accumulates Σpw[r]·y.
                for (int k = 1; k < n; k++) pw[k] = pw[k - 1] * x[i] / scale;
                for (int r = 0; r < n; r++)
                {
                    for (int c = 0; c < n; c++) a[r, c] += pw[r] * pw[c];
                    a[r, n] += pw[r] * y[i];
                }
            }
            // 高斯消元（列主元）
            double tol = 1E-12 * a[0, 0];
            // The pivot tolerance is relative to a[0,0], which equals the number of points because
            // each pw[0] is 1.
            for (int col = 0; col < n; col++)
            {
                int piv = col;
                for (int r = col + 1; r < n; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[piv, col])) piv = r;
                // A near-zero pivot means the system is singular and null is returned; an example
                // is a line fit where all x are equal.
                if (Math.Abs(a[piv, col]) <= tol)
                    return null;
                for (int c = 0; c <= n; c++)
                {
                    double t = a[col, c]; a[col, c] = a[piv, c]; a[piv, c] = t;
                }
                // Every other row, above and below, is cleared in this column, so the matrix ends
                // diagonal and each unknown is a[k,n]/a[k,k].
                for (int r = 0; r < n; r++)
                {
                    if (r == col) continue;
                    double f = a[r, col] / a[col, col];
                    for (int c = col; c <= n; c++) a[r, c] -= f * a[col, c];
                }
            }
            double[] result = new double[n];
            for (int k = 0; k < n; k++)
                result[k] = a[k, n] / a[k, k] / Math.Pow(scale, k);
            return result;
        }

        /// <summary>
        /// 相关系数 R² = 1 - Σ(y-fitY)² / Σ(y-ȳ)²
        /// </summary>
        internal static double CalRSquare(double[] x, double[] y, double[] fitY)
        {
            double avg = 0;
            foreach (double v in y) avg += v;
            avg /= y.Length;
            double ssRes = 0, ssTot = 0;
            for (int i = 0; i < y.Length; i++)
            {
                ssRes += (y[i] - fitY[i]) * (y[i] - fitY[i]);
                ssTot += (y[i] - avg) * (y[i] - avg);
            }
            // If all y are equal, ssTot is 0 and the result is NaN or negative infinity.
            return 1 - ssRes / ssTot;
        }
    }
}
