/*
 * Planar arc and circle geometry in the XY plane, built on Revit's Arc and XYZ. GetCircleInsect
 * intersects two circles. GetMidPoint finds an arc's midpoint by rotating about Z. CreateRound
 * builds a full circle at a point, and Move either shifts an arc's three defining points or
 * re-creates a circle with CreateRound. The split methods turn a circle or arc plus cut points
 * into consecutive arcs, each rebuilt through a point found from the centre and radius.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ObnoRex.RevitCommon.ExpansionModule
{
    public static class JtArc
    {
        public static List<XYZ> GetCircleInsect(this Arc arc1, Arc arc2, double z)
        {
            // Both slots start as the origin and are overwritten only by a found point, so
            // disjoint, nested or concentric circles return two origin points, and a tangency
            // fills only the first slot.
            List<XYZ> xyzs = new List<XYZ>();
            XYZ xyz1 = new XYZ();
            XYZ xyz2 = new XYZ();
            xyzs.Add(xyz1);
            xyzs.Add(xyz2);
            double x1, x2, y1, y2, r1, r2;
            x1 = arc1.Center.X;
            y1 = arc1.Center.Y;
            r1 = arc1.Radius;
            x2 = arc2.Center.X;
            y2 = arc2.Center.Y;
            r2 = arc2.Radius;
            // The distance is 3D, so centres at different Z values change the case chosen; only X
            // and Y feed the formulas, and z sets the result height.
            double distance = arc1.Center.DistanceTo(arc2.Center);
            //相切
            if (JtMath.IsEquals(distance, r1 + r2) || JtMath.IsEquals(distance, Math.Abs(r1 - r2)))
            {
                // External tangency: the contact point lies on the centre line, r1 from the first
                // centre towards the second. For example, (0,0) r1=1 and (3,4) r2=4 give distance
                // 5 and point (0.6,0.8).
                if (JtMath.IsEquals(distance, r1 + r2))
                {
                    //外切情况
                    if (JtMath.IsEquals(x1, x2) && !JtMath.IsEquals(y1, y2))
                    {
                        if (y1 > y2)
                        {
                            xyzs[0] = new XYZ(x1, y1 - r1, z);
                        }
                        else
                        {
                            xyzs[0] = new XYZ(x1, y1 + r1, z);
                        }
                    }
                    else if (!JtMath.IsEquals(x1, x2) && JtMath.IsEquals(y1, y2))
                    {
                        if (x1 > x2)
                        {
                            xyzs[0] = new XYZ(x1 - r1, y1, z);
                        }
                        else
                        {
                            xyzs[0] = new XYZ(x1 + r1, y1, z);
                        }
                    }
                    else if (!JtMath.IsEquals(x1, x2) && !JtMath.IsEquals(y1, y2))
                    {
                        xyzs[0] = new XYZ(x1 + (x2 - x1) * r1 / distance,
                            y1 + (y2 - y1) * r1 / distance, z);
                    }
                }
                else if (JtMath.IsEquals(distance, Math.Abs(r1 - r2)))
                {
                    //内切情况
                    if (JtMath.IsEquals(x1, x2) && !JtMath.IsEquals(y1, y2))
                    {
                        // Internal tangency: a larger first circle puts the contact point r1
                        // towards the second centre, a smaller one r1 away from it. For example,
                        // (0,0) r1=5 and (2,0) r2=3 give distance 2 and point (5,0).
                        if (r1 > r2)
                        {
                            if (y1 > y2)
                            {
                                xyzs[0] = new XYZ(x1, y1 - r1, z);
                            }
                            else
                            {
                                xyzs[0] = new XYZ(x1, y1 + r1, z);
                            }
                        }
                        else
                        {
                            if (y1 > y2)
                            {
                                xyzs[0] = new XYZ(x1, y1 + r1, z);
                            }
                            else
                            {
                                xyzs[0] = new XYZ(x1, y1 - r1, z);
                            }
                        }
                    }
                    else if (!JtMath.IsEquals(x1, x2) && JtMath.IsEquals(y1, y2))
                    {
                        if (r1 > r2)
                        {
                            if (x1 > x2)
                            {
                                xyzs[0] = new XYZ(x1 - r1, y1, z);
                            }
                            else
                            {
                                xyzs[0] = new XYZ(x1 + r1, y1, z);
                            }
                        }
                        else
                        {
                            if (x1 > x2)
                            {
                                xyzs[0] = new XYZ(x1 + r1, y1, z);
                            }
                            else
                            {
                                xyzs[0] = new XYZ(x1 - r1, y1, z);
                            }
                        }
                    }
                    else if (!JtMath.IsEquals(x1, x2) && !JtMath.IsEquals(y1, y2))

                    {
                        if (r1 > r2)
                        {
                            xyzs[0] = new XYZ(x1 + (x2 - x1) * r1 / distance,
                                y1 + (y2 - y1) * r1 / distance, z);
                        }
                        else
                        {
                            xyzs[0] = new XYZ(x1 + (x1 - x2) * r1 / distance,
                                y1 + (y1 - y2) * r1 / distance, z);
                        }
                    }
                }
            }
            // Strict comparisons, unlike the tolerance checks above; if a distance passes both
            // tests, this block overwrites the tangent point and fills both slots.
            if (distance < r1 + r2 && distance > Math.Abs(r1 - r2))
            {
                if (JtMath.IsEquals(x1, x2) && !JtMath.IsEquals(y1, y2))
                {
                    double xx = x1 = x2;
                    // The common chord is horizontal at y22. For example, (0,0) r1=5 and (0,8)
                    // r2=5 give y22 = 8*64/128 = 4 and half-chord r = sqrt(25-16) = 3, so the
                    // points are (-3,4) and (3,4).
                    double y22 = (y2 - y1) * (r1 * r1 - r2 * r2 + distance * distance) / (2.0 * distance * distance) + y1;
                    double r = Math.Sqrt(r1 * r1 - (xx - x1) * (xx - x1) - (y22 - y1) * (y22 - y1));
                    xyzs[0] = new XYZ(xx - r, y22, z);
                    xyzs[1] = new XYZ(xx + r, y22, z);
                }
                else if (!JtMath.IsEquals(x1, x2) && JtMath.IsEquals(y1, y2))
                {
                    double yy = y1 = y2;
                    double x222 = (x2 - x1) * (r1 * r1 - r2 * r2 + distance * distance) / (2.0 * distance * distance) +
                                  x1;
                    double r = Math.Sqrt(r1 * r1 - (x222 - x1) * (x222 - x1) - (yy - y1) * (yy - y1));
                    xyzs[0] = new XYZ(x222, yy - r, z);
                    xyzs[1] = new XYZ(x222, yy + r, z);
                }
                else if (!JtMath.IsEquals(x1, x2) && !JtMath.IsEquals(y1, y2))
                {
                    // k is the slope of the centre line and kk the slope of the chord
                    // perpendicular to it. (x0,y0) is where the chord crosses the centre line, and
                    // b2 is the squared half-chord length.
                    double k = (y2 - y1) / (x2 - x1);
                    double kk = -1.0 / k;
                    double x0 = x1 + (x2 - x1) * (r1 * r1 - r2 * r2 + distance * distance) / (2.0 * distance * distance);
                    double y0 = y1 + k * (x0 - x1);
                    double b2 = r1 * r1 - (x0 - x1) * (x0 - x1) - (y0 - y1) * (y0 - y1);
                    // g is the X step along the chord slope that covers the half-chord. For
                    // example, (0,0) r1=5 and (3,4) r2=5 give (x0,y0)=(1.5,2), b2=18.75 and
                    // g≈3.464, so the points are about (-1.96,4.60) and (4.96,-0.60).
                    double g = Math.Sqrt(b2 / (1 + kk * kk));
                    xyzs[0] = new XYZ(x0 - g, y0 + kk * (x0 - g - x0), z);
                    xyzs[1] = new XYZ(x0 + g, y0 + kk * (x0 + g - x0), z);
                }
            }
            return xyzs;
        }

        /// <summary>
        /// 获取弧线中点
        /// </summary>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="ptCenter"></param>
        /// <param name="normal"></param>
        /// <returns></returns>
        public static XYZ GetMidPoint(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal)
        {
            // A downward normal means the arc runs clockwise seen from +Z, so swapping the ends
            // lets the rest of the method always sweep counterclockwise from start to end.
            if (normal.Z < 0)
            {
                // 交换起点与终点
                XYZ temp = ptStart;
                ptStart = ptEnd;
                ptEnd = temp;
            }

            XYZ zDir = ptStart - ptCenter;
            // 半径
            double zRadius = zDir.GetLength();
            zDir = zDir.Normalize();

            // AngleOnPlaneTo returns angles in [0, 2π) measured counterclockwise from +X about +Z,
            // so only the XY direction of each end matters.
            double zSPAngle = XYZ.BasisX.AngleOnPlaneTo(ptStart - ptCenter, XYZ.BasisZ);
            double zEPAngle = XYZ.BasisX.AngleOnPlaneTo(ptEnd - ptCenter, XYZ.BasisZ);

            // 起点角度大于终点角度时，需要减去360°的弧度
            if (zSPAngle > zEPAngle)
            {
                // Making the start angle negative keeps the sweep positive across the +X axis. For
                // example, start (0,1) and end (1,0) give π/2 and 0, so start becomes -3π/2, the
                // half sweep is 3π/4, and the midpoint is at about (-0.707,-0.707) times the
                // radius.
                zSPAngle = zSPAngle - Math.PI * 2;
            }

            // 平分角度
            double zDeltaAngle = (zEPAngle - zSPAngle) / 2;
            Transform transform = Transform.CreateRotationAtPoint(XYZ.BasisZ, zDeltaAngle, new XYZ(0, 0, 0));

            XYZ basisX = transform.BasisX;
            XYZ basisY = transform.BasisY;
            XYZ basisZ = transform.BasisZ;
            XYZ origin = transform.Origin;

            // The rotation is applied to the unit start direction by hand, as columns times
            // components plus the origin; the origin is zero here, so it only rotates the
            // direction about Z.
            XYZ zMidPointDir = new XYZ(zDir.X * basisX.X + zDir.Y * basisY.X + zDir.Z * basisZ.X + origin.X,
                zDir.X * basisX.Y + zDir.Y * basisY.Y + zDir.Z * basisZ.Y + origin.Y,
                zDir.X * basisX.Z + zDir.Y * basisY.Z + zDir.Z * basisZ.Z + origin.Z).Normalize();
            return ptCenter + zMidPointDir * zRadius;
        }


        /// <summary>
        /// 创建圆弧
        /// </summary>
        /// <param name="basePoint"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static Arc CreateRound(this XYZ basePoint, double radius)
        {
            double startAngle = 0;
            double endAngle = 360;
            // 0 and 360 go through AngleToRadian as the start and end angles, with the X and Y
            // basis axes, so the circle lies in a plane parallel to XY through basePoint.
            Arc round = Arc.Create(basePoint, radius,
                JtUnitConversion.AngleToRadian(startAngle),
                JtUnitConversion.AngleToRadian(endAngle),
                XYZ.BasisX, XYZ.BasisY);
            return round;
        }

        /// <summary>
        ///  圆弧平移
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="vector">平移方向</param>
        /// <param name="distance">距离</param>
        /// <returns></returns>
        public static Arc Move(this Arc arc, XYZ vector, double distance)
        {
            Arc resultArc;
            // A bound arc is rebuilt through its shifted start, end and GetEvaluate point. An
            // unbound arc (a full circle) has no end points, so only its centre is shifted and
            // CreateRound makes a new circle with the same radius.
            if (arc.IsBound)
            {
                XYZ ptMid = JtCurve.GetEvaluate(arc);
                XYZ ptStart = arc.GetEndPoint(0);
                XYZ ptEnd = arc.GetEndPoint(1);
                ptMid = JtXYZ.GetExtendPoint(ptMid, vector, distance);
                ptStart = JtXYZ.GetExtendPoint(ptStart, vector, distance);
                ptEnd = JtXYZ.GetExtendPoint(ptEnd, vector, distance);
                resultArc = Arc.Create(ptStart, ptEnd, ptMid);
            }
            else
            {
                double radius = arc.Radius;
                XYZ center = arc.Center;
                center = JtXYZ.GetExtendPoint(center, vector, distance);
                resultArc = CreateRound(center, radius);
            }
            return resultArc;
        }
        /// <summary>
        /// 将圆分割成两段
        /// </summary>
        /// <param name="round"></param>
        /// <returns></returns>
        public static List<Arc> SplitRound(this Arc round)
        {
            List<Arc> arcs = new List<Arc>();
            XYZ center = round.Center;
            double radius = round.Radius;
            // The first tessellation point is the shared end point of both halves. Both arcs are
            // built from firstXYZ to newFirstXYZ and differ only in the point they pass through,
            // taken from the first or last vector of GetVertical.
            XYZ firstXYZ = round.Tessellate().First();
            XYZ vector1 = firstXYZ.GetVector(center);
            List<XYZ> vectors2 = vector1.GetVertical();
            XYZ newFirstXYZ = center.GetExtendPoint(vector1, radius);
            XYZ newSecondXYZ = center.GetExtendPoint(vectors2.First(), radius);
            XYZ newThirdXYZ = center.GetExtendPoint(vectors2.Last(), radius);
            Arc arc1 = Arc.Create(firstXYZ, newFirstXYZ, newSecondXYZ);
            Arc arc2 = Arc.Create(firstXYZ, newFirstXYZ, newThirdXYZ);
            arcs.Add(arc1);
            arcs.Add(arc2);
            return arcs;
        }

        /// <summary>
        /// 将圆分割为 n 段弧
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="insters"></param>
        /// <returns></returns>
        public static List<Arc> SplitRound(this Arc arc, List<XYZ> insters)
        {
            XYZ center = arc.Center;
            double radius = arc.Radius;
            // Points are reordered by SortByRoundAngle first, so each arc joins neighbours around
            // the circle whatever order the caller used.
            insters = insters.SortByRoundAngle(center, radius);
            List<Arc> arcs = new List<Arc>();
            // n points give n arcs, with the last joined back to the first to close the circle; an
            // empty list gives an empty result.
            for (int i = 0; i < insters.Count; i++)
            {
                //最后一个跟第一个组合
                if (i.Equals(insters.Count - 1))
                {
                    XYZ xyz1 = insters[i];
                    XYZ xyz0 = insters[0];
                    XYZ vector1 = center.GetVector(xyz1);
                    XYZ vector2 = center.GetVector(xyz0);
                    // The pass-through point is the centre moved one radius along
                    // GetEvaluateVector of the two end directions, so each arc stays on the
                    // original circle.
                    XYZ evaluateVector = vector1.GetEvaluateVector(vector2);
                    XYZ newXyz = center.GetExtendPoint(evaluateVector, radius);
                    Arc newArc = Arc.Create(xyz1, xyz0, newXyz);
                    arcs.Add(newArc);
                }
                else
                {
                    XYZ xyz1 = insters[i];
                    XYZ xyz0 = insters[i + 1];
                    XYZ vector1 = center.GetVector(xyz1);
                    XYZ vector2 = center.GetVector(xyz0);
                    XYZ evaluateVector = vector1.GetEvaluateVector(vector2);
                    XYZ newXyz = center.GetExtendPoint(evaluateVector, radius);
                    Arc newArc = Arc.Create(xyz1, xyz0, newXyz);
                    arcs.Add(newArc);
                }

            }

            return arcs;
        }

        /// <summary>
        /// 将圆弧分割为 n 段弧
        /// </summary>
        /// <param name="arc"></param>
        /// <param name="insters">圆弧的两端点不包含在insters中</param>
        /// <returns></returns>
        public static List<Arc> SplitArc(this Arc arc, List<XYZ> insters)
        {
            XYZ center = arc.Center;
            double radius = arc.Radius;
            XYZ r = arc.GetEndPoint(0); //起点
            XYZ s = arc.GetEndPoint(1); //终点
            // The caller's list is changed in place: the arc's start and end points are added
            // before sorting.
            insters.Add(r);
            insters.Add(s);
            insters = insters.SortByRoundAngle(center, radius);
            int indef = JtXYZ.GetIndexf(r, insters);
            // After sorting by angle, the list is reordered from the index GetIndexf returns for
            // the start point, so splitting begins at the arc's start.
            insters = insters.SortByIndexf(indef);

            List<Arc> arcs = new List<Arc>();
            for (int i = 0; i < insters.Count; i++)
            {
                // Unlike the circle overload there is no wrap-around: m points, end points
                // included, give m-1 arcs.
                if (i.Equals(insters.Count - 1))
                {
                    continue;
                }
                else
                {
                    XYZ xyz1 = insters[i];
                    XYZ xyz0 = insters[i + 1];
                    XYZ vector1 = center.GetVector(xyz1);
                    XYZ vector2 = center.GetVector(xyz0);
                    XYZ evaluateVector = vector1.GetEvaluateVector(vector2);
                    XYZ newXyz = center.GetExtendPoint(evaluateVector, radius);
                    Arc newArc = Arc.Create(xyz1, xyz0, newXyz);
                    arcs.Add(newArc);
                }

            }

            return arcs;
        }



    }
}
