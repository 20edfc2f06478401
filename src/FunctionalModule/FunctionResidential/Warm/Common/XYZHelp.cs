/*
 * Extension helpers for Revit XYZ values. They apply a Transform to a point through its basis
 * vectors and origin, and test whether a direction lies within a tolerance of ±X, ±Y or ±Z. They
 * also replace Z, rotate a vector in the XY plane, and find the nearest point or curve in a list.
 * The axis tests feed GetLeftUpRightDown, which GetCellCodeByDirection uses to name the
 * neighbouring grid cell as "row-column". The class holds no state, so calls can come in any
 * order.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ObnoRex.RevitCommon.ExpansionModule;


namespace ObnoRex.RevitCommon.FunctionalModule.FunctionResidential.Warm.Common
{
    public static class XYZHelp
    {
        /// <summary>
        /// When transform is null, one is asked of Revit for the sourceView-to-targerView pair, so
        /// both views are then needed. When a transform is passed, the views are ignored.
        /// </summary>
        public static XYZ ConvertXyz(this XYZ point, Transform transform, View sourceView = null, View targerView = null)
        {
            if (transform == null)
            {
                transform = Autodesk.Revit.DB.ElementTransformUtils.GetTransformFromViewToView(sourceView, targerView);
            }
            return TranformPoint(point, transform);
        }
        /// <summary>
        /// Maps the point to origin + x·BasisX + y·BasisY + z·BasisZ, the affine mapping a
        /// Transform applies to points. For example, an identity basis with origin (1,0,0) maps
        /// (2,3,0) to (3,3,0).
        /// </summary>
        public static XYZ TranformPoint(XYZ point, Transform transform)
        {
            double x = point.X;
            double y = point.Y;
            double z = point.Z;

            XYZ basisX = transform.get_Basis(0);
            XYZ basisY = transform.get_Basis(1);
            XYZ basisZ = transform.get_Basis(2);
            XYZ origin = transform.Origin;

            // Each output coordinate gathers the matching component of every basis vector, then
            // adds the same component of the origin.
            double xout = x * basisX.X + y * basisY.X + z * basisZ.X + origin.X;
            double yout = x * basisX.Y + y * basisY.Y + z * basisZ.Y + origin.Y;
            double zout = x * basisX.Z + y * basisY.Z + z * basisZ.Z + origin.Z;

            return new XYZ(xout, yout, zout);
        }
        /// <summary>
        /// 该朝向是否等于±y
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsYOrNegateY(this XYZ xyz)
        {
            // The tolerance is fixed at 0.1 here, unlike IsY and IsNegateY, which let the caller
            // choose it.
            if (xyz.IsAlmostEqualTo(XYZ.BasisY, 0.1) || xyz.IsAlmostEqualTo(-XYZ.BasisY, 0.1))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 该朝向是否等于y
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsY(this XYZ xyz, double tolerance = 0.1)
        {
            if (xyz.IsAlmostEqualTo(XYZ.BasisY, tolerance))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 该朝向是否等于-y
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsNegateY(this XYZ xyz, double tolerance = 0.1)
        {
            if (xyz.IsAlmostEqualTo(XYZ.BasisY.Negate(), tolerance))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 该朝向是否等于±x
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsXOrNegateX(this XYZ xyz)
        {
            // Like IsYOrNegateY, this uses a fixed 0.1 tolerance, while IsX and IsNegateX take one
            // from the caller.
            if (xyz.IsAlmostEqualTo(XYZ.BasisX, 0.1) || xyz.IsAlmostEqualTo(-XYZ.BasisX, 0.1))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 该朝向是否等于x
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsX(this XYZ xyz, double tolerance = 0.1)
        {
            if (xyz.IsAlmostEqualTo(XYZ.BasisX, tolerance))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 该朝向是否等于-x
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsNegateX(this XYZ xyz, double tolerance = 0.1)
        {
            if (xyz.IsAlmostEqualTo(XYZ.BasisX.Negate(), tolerance))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 该朝向是否等于-z
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsNegateZ(this XYZ xyz, double tolerance = 0.1)
        {
            if (xyz.IsAlmostEqualTo(XYZ.BasisZ.Negate(), tolerance))
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 该朝向是否等于z
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsZ(this XYZ xyz, double tolerance = 0.1)
        {
            if (xyz.IsAlmostEqualTo(XYZ.BasisZ, tolerance))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 该朝向是否等于±z
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static bool IsZOrNegateZ(this XYZ xyz, double tolerance = 0.1)
        {
            // Both signs are checked with the caller's tolerance, unlike the X and Y pair tests,
            // which fix 0.1.
            if (xyz.IsAlmostEqualTo(XYZ.BasisZ.Negate(), tolerance) || xyz.IsAlmostEqualTo(XYZ.BasisZ, tolerance))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 统一坐标
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="z"></param>
        /// <returns></returns>
        public static XYZ Unite_Z(this XYZ xyz, double z)
        {
            // Keeps X and Y and replaces Z, so (1,2,5) with z = 0 gives (1,2,0).
            return xyz = new XYZ(xyz.X, xyz.Y, z);
        }
        /// <summary>
        /// 统一房间坐标
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="room"></param>
        /// <returns></returns>
        public static XYZ Unite_ZByRoom(this XYZ xyz, Autodesk.Revit.DB.Architecture.Room room)
        {
            // The height comes from the point RoomUtil returns for the room, while X and Y come
            // from the input point.
            XYZ roomPoint = RoomUtil.GetRoomPoint(room);
            return xyz = new XYZ(xyz.X, xyz.Y, roomPoint.Z);
        }

        /// <summary>
        /// 旋转坐标轴根据角度
        /// </summary>
        /// <param name="ora"></param>
        /// <param name="angle"></param>
        /// <param name="Clockwise"></param>
        /// <returns></returns>
        public static XYZ RoteOration(this XYZ ora, double angle, bool Clockwise = false)
        {
            // The angle goes through UnitConversion.ToRadian before the trigonometry;
            // LeftDirection and RightDirection pass 90.
            angle = UnitConversion.ToRadian(angle);
            if (Clockwise)
            {
                angle = -angle;
            }
            // Taking ToRadian(90) as a quarter turn with Clockwise false, (1,0,z) becomes
            // (0,-1,0); Clockwise true negates the angle and gives (0,1,0). Z is always dropped to
            // 0, so the input's height is lost.
            double x1 = System.Math.Sin(angle) * ora.Y + System.Math.Cos(angle) * ora.X;
            double y1 = System.Math.Cos(angle) * ora.Y - System.Math.Sin(angle) * ora.X;
            XYZ xyz = new XYZ(x1, y1, 0);
            return xyz;
        }
        /// <summary>
        /// 根据方向向量计算左边的向量
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static XYZ LeftDirection(this XYZ direction)
        {
            // Through the formulas in RoteOration, (1,0,0) gives (0,1,0) here.
            XYZ xyz = direction.RoteOration(90, true);
            return xyz;
        }
        /// <summary>
        /// 根据方向向量计算右边的向量
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static XYZ RightDirection(this XYZ direction)
        {
            // Through the formulas in RoteOration, (1,0,0) gives (0,-1,0) here.
            XYZ xyz = direction.RoteOration(90, false);
            return xyz;
        }
        /// <summary>
        /// 方向向量是否相等
        /// </summary>
        /// <param name="direction1"> 方向向量1</param>
        /// <param name="direction2">方向向量2</param>
        /// <param name="tolerance">偏差值</param>
        /// <param name="justOrback"></param>
        /// <returns></returns>
        public static bool EqualsDirection(this XYZ direction1, XYZ direction2, double tolerance = 0.1, bool justOrback = true)
        {
            // When justOrback is true, direction2 or its reverse both count as equal; when it is
            // false, only the same sense counts. For example, (1,0,0) against (-1,0,0) is true by
            // default and false otherwise.
            if (justOrback)
            {
                if (direction1.IsAlmostEqualTo(direction2, tolerance) || direction1.IsAlmostEqualTo(direction2.Negate(), tolerance))
                {
                    return true;
                }
            }
            else
            {
                if (direction1.IsAlmostEqualTo(direction2, tolerance))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 是否水平或竖直
        /// </summary>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <returns></returns>
        public static bool HorizontalOrVertical(this XYZ xyz1, XYZ xyz2, double tolerance = 0.1)
        {
            // The unit vector from xyz2 to xyz1 is what MepCurveCheck.HorizontalOrVertical judges,
            // so only the direction between the two points matters, not their distance.
            var xyz = xyz1.Subtract(xyz2).Normalize();
            return MepCurveCheck.HorizontalOrVertical(xyz,tolerance);
        }

        /// <summary>
        /// 获取离该点最近的点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="xYZs"></param>
        /// <returns></returns>
        public static XYZ GetNearPointByPoint(this XYZ point, List<XYZ> xYZs)
        {
            // An empty list returns null. Because the comparison is strict, the earlier item wins
            // when two distances are equal.
            XYZ nearPoint = null;
            double near = double.MaxValue;
            foreach (var item in xYZs)
            {
                double minDistance = point.DistanceTo(item);
                if (minDistance < near)
                {
                    near = minDistance;
                    nearPoint = item;
                }
            }
            return nearPoint;
        }
        /// <summary>
        /// 获取离该点最近的线：点移至各曲线起点高度后量距离，距离相等取前者；
        /// 集合为空时返回null，距离为double.MaxValue
        /// </summary>
        /// <param name="point"></param>
        /// <param name="curves"></param>
        /// <param name="minDistance">最近距离（输出）</param>
        /// <returns></returns>
        public static Curve GetMinDistanceCurve(XYZ point, List<Curve> curves, ref double minDistance)
        {
            Curve nearCurve = null;
            // minDistance is reset here even though it is passed by ref, so its incoming value is
            // never read.
            minDistance = double.MaxValue;
            foreach (var item in curves)
            {
                // Point and curve are compared at the height of the curve's start point, so a
                // height gap between them adds nothing to the distance.
                double distance = item.Distance(Unite_Z(point, item.GetEndPoint(0).Z));
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearCurve = item;
                }
            }
            return nearCurve;
        }

        /// <summary>
        /// 根据方向向量获取格子方向
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static Entity.LeftUpRightDown GetLeftUpRightDown(this XYZ direction)
        {
            // Left is the fallback: a direction matching none of the four tests, such as a
            // diagonal or ±Z, yields Left. The tests run in the order X, -X, Y, -Y, each with a
            // 0.1 tolerance.
            var fan = Entity.LeftUpRightDown.Left;
            if (direction.IsX())
            {
                fan = Entity.LeftUpRightDown.Right;
            }
            else if (direction.IsNegateX())
            {
                fan = Entity.LeftUpRightDown.Left;
            }
            else if (direction.IsY())
            {
                fan = Entity.LeftUpRightDown.Up;
            }
            else if (direction.IsNegateY())
            {
                fan = Entity.LeftUpRightDown.Down
                    ;
            }
            return fan;
        }
        /// <summary>
        /// 根据方向获取对应位置的CELL
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public static string GetCellCodeByDirection(this XYZ direction, int row, int column)
        {
            var fan = direction.GetLeftUpRightDown();
            string CellCode = "";
            int xColumn = column;
            int xRow = row;
            // Rows grow downward and columns grow rightward: Up subtracts a row and Right adds a
            // column. At row 3, column 5, direction (0,1,0) gives "2-5" and (1,0,0) gives "3-6".
            switch (fan)
            {
                case Entity.LeftUpRightDown.Left:
                    xColumn -= 1;
                    break;
                case Entity.LeftUpRightDown.Up:
                    xRow -= 1;
                    break;
                case Entity.LeftUpRightDown.Right:
                    xColumn += 1;
                    break;
                case Entity.LeftUpRightDown.Down:
                    xRow += 1;
                    break;
                default:
                    break;
            }
            // Results are not clamped, so Up from row 0 gives "-1-" followed by the column.
            CellCode = xRow.ToString() + "-" + xColumn.ToString();
            return CellCode;

        }

        /// <summary>
        /// 返回向量
        /// </summary>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <returns></returns>
        public static XYZ ToXyzDirection(this XYZ xyz1, XYZ xyz2, bool unitZ = true)
        {
            // With unitZ, xyz2 is moved to xyz1's height so the result lies in the horizontal
            // plane. For example, (0,0,0) to (3,4,7) gives (0.6,0.8,0).
            if (unitZ)
            {
                xyz2 = new XYZ(xyz2.X,xyz2.Y,xyz1.Z);
            }
            return xyz2.Subtract(xyz1).Normalize();
        }

        /// <summary>
        /// 判断向量是否垂线
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static bool IsVerticalLine(this XYZ xyz, Line curve)
        {
            // Line.Project returns the point on the line closest to xyz.
            var xyzPoint = curve.Project(xyz).XYZPoint;
            // The Z of that closest point is replaced by xyz's, so the direction toward xyz is
            // horizontal before it is tested against the line's direction.
            xyzPoint = new XYZ(xyzPoint.X, xyzPoint.Y, xyz.Z);
            var direction = xyzPoint.ToXyzDirection(xyz);
            var result = direction.IsVertical(curve.Direction);
            return result;
        }
        /// <summary>
        /// 矫正XYZ
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static XYZ NormalXYZ(this XYZ xyz)
        {
            double x = xyz.X;
            double y = xyz.Y;
            double z = xyz.Z;
            // Each component that rounds to zero at four decimals is set to exactly 0, so
            // (0.00001, -0.0, 1) becomes (0,0,1).
            Zero(ref x);
            Zero(ref y);
            Zero(ref z);

            xyz = new XYZ(x, y, z);
            return xyz;
        }
        /// <summary>
        /// 把-0，转换成0
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static double Zero(ref double val)
        {
            // Values within about 0.00005 of zero, including -0.0, round to zero; val is then
            // overwritten with 0 and 0 is returned. Any other value is returned unchanged.
            if (System.Math.Round(val, 4) == 0 || System.Math.Round(val, 4) == -0)
            {
                val = 0;
                return 0;
            }
            return val;
        }

    }
}
