/*
 * Static extension helpers for numbers and strings. They test angles against right angles, compare
 * doubles after rounding, check number text for whole numbers, numeric strings and exponent form,
 * and truncate decimals through the string form. They also find slope and intercept from two
 * points and compute a polygon's area from its points. Only the two slope helpers share anything,
 * the DECIMALDIGITS rounding constant. No method keeps state between calls.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    /// <summary>
    /// 数学扩展
    /// </summary>
    public static class JtMath
    {
        /// <summary>
        /// 四舍五入保留位数
        /// </summary>
        static readonly int DECIMALDIGITS = 10;

        /// <summary>
        /// 判断值是否为直角
        /// </summary>
        /// <param name="radian"></param>
        /// <returns></returns>
        public static bool IsRightAngle(this double radian)
        {
            // The value is used as given, with no reduction to a range, so only values near π/2 or
            // near 3π/2 return true. Each difference is rounded to 5 places before the 0.01
            // tolerance test; for example, 1.575 differs from π/2 by about 0.0042 and passes.
            var value = radian;

            //精度小于0.01时  误差不会太大 忽略不计
            if (Math.Abs(Math.Round(value - (Math.PI / 2), 5)) > 0.01)
            {
                // This is reached only when the value misses π/2; missing 3π/2 as well gives
                // false.
                if (Math.Abs(Math.Round(value - (3 * Math.PI / 2), 5)) > 0.01)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 四舍五入 值比较
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="precision"></param>
        /// <returns></returns>
        public static bool IsEquals(this double a, double b, int precision = 5)
        {
            // Both sides are rounded to precision places (default 5) with Math.Round's default
            // to-even midpoint rule before comparing. So 1.000004 and 0.999996 both become 1.0 and
            // are equal, while 1.000004 and 1.000006 round to 1.0 and 1.00001 and are not.
            a = Math.Round(a, precision);
            b = Math.Round(b, precision);
            return a.Equals(b) ? true : false;
        }

        /// <summary>
        /// 是否为整数
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool IsInteger(this double value)
        {
            // The test reads the default ToString text, so the result depends on the current
            // culture's decimal separator; 2.5 printed as "2.5" gives false.
            if (value.ToString().Contains("."))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 判断字符串是否为数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsDigital(this string str)
        {
            bool result = false;

            // The pattern allows an optional sign, digits, at most one '.', then digits, so
            // "-12.5", ".5" and "7." all match. A null str throws from IsMatch.
            var reg1 = new System.Text.RegularExpressions.Regex("^[+-]?\\d*[.]?\\d*$");
            if (reg1.IsMatch(str))
                result = true;
            return result;
        }

        /// <summary>
        /// 去除E 为0
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double RepairE(this double value)
        {
            // Values whose default text uses exponent notation, such as 1E-05, become 0; all other
            // values come back unchanged.
            if (value.ToString().Contains("E"))
            {
                return 0;
            }

            return value;
        }

        /// <summary>
        /// 保留小数点后多少位
        /// </summary>
        /// <param name="nowValue"></param>
        /// <param name="indexf"></param>
        /// <returns></returns>
        public static double SubDouble(this double nowValue, int indexf)
        {
            // length counts the characters after the '.' in the default text. Without a '.',
            // IndexOf gives -1, but the next test returns such values unchanged before length
            // matters.
            int length = nowValue.ToString().Length - nowValue.ToString().IndexOf(".") - 1;

            if (nowValue.ToString().IndexOf(".") < 0 || length < indexf)
                return nowValue;

            string resultValueString = nowValue.ToString();

            // The text is cut after indexf decimals and parsed back, which truncates rather than
            // rounds. 3.14159 with indexf 2 keeps "3.14", and with indexf 0 keeps "3.", which
            // parses to 3.
            double result = double.Parse(resultValueString.Substring(0, resultValueString.IndexOf('.') + indexf + 1));

            return result;
        }

        #region 斜率 截距计算

        /// <summary>
        /// 计算斜线
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <param name="y1"></param>
        /// <param name="y2"></param>
        public static void CalculateKb(double x1, double x2, double y1, double y2, ref double kvalue, ref double bvalue)
        {
            // Solves y = k·x + b for the line through (x1, y1) and (x2, y2) using the ratio of the
            // x values instead of x2 - x1. kvalue and bvalue are written only when a result is
            // found.
            double ji = 1;
            // A zero x would make the ratio zero or infinite, so the method returns with kvalue
            // and bvalue untouched. A vertical line (x1 == x2) also returns untouched, so callers
            // need to preset both.
            if ((x1 != 0 && x2 != 0) == false) return;

            if (x1 == x2)
            {
                return;
            }
            else
            {
                double y3 = 0;
                // This step eliminates k. Multiplying the second point's equation by ji = x1/x2
                // gives y3 = k·x1 + b·ji, and subtracting the first equation leaves b = (y3 -
                // y1)/(ji - 1). k then follows from the first point.
                if (x1 >= x2)
                {
                    ji = (double)Math.Round(x1 / x2, DECIMALDIGITS);
                    y3 = y2 * ji;
                    bvalue = (float)Math.Round((y3 - y1) / (ji - 1), DECIMALDIGITS);

                    kvalue = (float)Math.Round((y1 - bvalue) / x1, DECIMALDIGITS);
                }
                else
                {
                    // This mirrors the branch above with ji = x2/x1 and the points swapped. For
                    // (1, 3) and (2, 5): ji = 2, y3 = 6, b = (6 - 5)/(2 - 1) = 1 and k = (5 - 1)/2
                    // = 2, which is the line y = 2x + 1.
                    ji = (double)x2 / x1;
                    y3 = y1 * ji;
                    bvalue = (double)Math.Round((y3 - y2) / (ji - 1), DECIMALDIGITS);
                    kvalue = (double)Math.Round((y2 - bvalue) / x2, DECIMALDIGITS);
                }
            }
        }

        /// <summary>
        /// 计算斜线
        /// </summary>
        /// <param name="x1"></param>
        /// <param name="x2"></param>
        /// <param name="y1"></param>
        /// <param name="y2"></param>
        public static void CalculateKb(Curve curve, ref double kvalue, ref double bvalue)
        {
            // Same computation as the coordinate overload, using the curve's start and end points
            // in XY and ignoring Z. For any curve shape, only the chord between its endpoints is
            // used.
            var x1 = curve.GetEndPoint(0).X;
            var x2 = curve.GetEndPoint(1).X;
            var y1 = curve.GetEndPoint(0).Y;
            var y2 = curve.GetEndPoint(1).Y;
            double ji = 1;
            if ((x1 != 0 && x2 != 0) == false) return;

            if (x1 == x2)
            {
                return;
            }
            else
            {
                double y3 = 0;
                if (x1 >= x2)
                {
                    ji = (double)Math.Round(x1 / x2, DECIMALDIGITS);
                    y3 = y2 * ji;
                    bvalue = (float)Math.Round((y3 - y1) / (ji - 1), DECIMALDIGITS);

                    kvalue = (float)Math.Round((y1 - bvalue) / x1, DECIMALDIGITS);
                }
                else
                {
                    ji = (double)x2 / x1;
                    y3 = y1 * ji;
                    bvalue = (double)Math.Round((y3 - y2) / (ji - 1), DECIMALDIGITS);
                    kvalue = (double)Math.Round((y2 - bvalue) / x2, DECIMALDIGITS);
                }
            }
        }
        #endregion

        #region 封闭多段线面积

        /// <summary>
        /// 获取封闭多段线面积
        /// </summary>
        /// <param name="polygonPoints">平面点</param>
        /// <returns></returns>
        public static double GetPolygonArea(List<XYZ> points)
        {
            // Shoelace formula. The first list collects X[i]·Y[i+1] and the second X[i+1]·Y[i],
            // each wrapping from the last point back to the first. The area is half the absolute
            // difference of their sums. Points must follow the boundary in order, and Z is
            // ignored.
            double area = 0;//计算出的面积

            List<double> pointAreaNumberXY = new List<double>();
            List<double> pointAreaNumberYX = new List<double>();

            //计算（X[0]*Y[i]-X[i-1]*Y[i]）部分
            for (int i = 0; i < points.Count; i++)
            {
                double pointAreaNumber = 0;
                // This is the closing edge from the last point to the first. A repeated first
                // point at the end adds a zero term, and an empty or one-point list gives area 0.
                if (i == (points.Count - 1))
                {
                    pointAreaNumber = ((points[i].X * points[0].Y));
                    pointAreaNumberXY.Add(pointAreaNumber);
                    break;
                }

                // This inner loop only ever picks j = i + 1, the next point along the boundary.
                for (int j = 1; j < points.Count; j++)
                {
                    if ((j - i) == 1)
                    {
                        var iX = points[i].X;
                        var jY = points[j].Y;
                        pointAreaNumber = (iX * jY);
                        pointAreaNumberXY.Add(pointAreaNumber);
                        break;
                    }
                }
            }

            //计算（X[0]*Y[i]-X[i-1]*Y[i]）部分
            for (int i = 0; i < points.Count; i++)
            {
                double pointAreaNumber = 0;
                if (i == (points.Count - 1))
                {
                    // The second sum mirrors the first: X of the next point times Y of the current
                    // one, closed with X[0]·Y[last].
                    pointAreaNumber = ((points[0].X * points[i].Y));
                    pointAreaNumberYX.Add(pointAreaNumber);
                    break;
                }

                for (int j = 1; j < points.Count; j++)
                {
                    if ((j - i) == 1)
                    {
                        var iY = points[i].Y;
                        var jX = points[j].X;
                        pointAreaNumber = (jX * iY);
                        pointAreaNumberYX.Add(pointAreaNumber);
                        break;
                    }
                }
            }

            //分别求和
            double XYnumber = pointAreaNumberXY.Sum();
            // For the unit square (0,0),(1,0),(1,1),(0,1), the first sum is 0+1+1+0 = 2 and the
            // second is 0, so the area is 0.5·|2 - 0| = 1. The absolute value makes clockwise and
            // counter-clockwise order give the same area.
            double YXnumber = pointAreaNumberYX.Sum();
            //最后面积 = （和1-和2）/2 
            area = 0.5 * Math.Abs(XYnumber - YXnumber);

            return area;
        }

        /// <summary>
        /// 获取封闭多段线面积
        /// </summary>
        /// <param name="polygonPoints">平面点</param>
        /// <returns></returns>
        static double GetPolygonArea(List<Line> trueCurves)
        {
            List<XYZ> points = new List<XYZ>();

            double area = GetPolygonArea(points);

            return area;
        }
        #endregion
    }
}
